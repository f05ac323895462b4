/*
 * Base for a workflow that runs work in the background and exposes its context's dispatcher and
 * background task service. All background calls go through one RunningBackgroundTaskState created
 * in the constructor, so starting a task, checking for a running one and requesting cancellation
 * share the same state.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Internal;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows
{
    public abstract class WorkflowWithBackgroundTaskBase<TResult> : WorkflowBase<TResult>
    where TResult : struct
    {
        protected WorkflowWithBackgroundTaskBase([LogServiceName] ILogService logService, IWorkflowWithBackgroundTaskContext workflowContext)
            : base(logService, workflowContext.WorkflowRegistrationManagement)
        {
            _workflowContext = Guard.ArgumentNotNull(workflowContext, "workflowContext"); 
            // The dispatcher is passed as a value, but the task service is passed through a
            // lambda, so it is read from the context when the state uses it rather than once here.
            _runningBackgroundTaskState = new RunningBackgroundTaskState(workflowContext.Dispatcher, () => _workflowContext.BackgroundTasksService);
        }

        protected IDispatcher Dispatcher
        {
            get
            {
                return _workflowContext.Dispatcher;
            }
        }

        protected IBackgroundTasksService BackgroundTasksService
        {
            get
            {
                return _workflowContext.BackgroundTasksService;
            }
        }

        #region Public API

        /// <summary>
        /// Forwards the name, handler and data to the shared state and returns its finished-task
        /// result.
        /// </summary>
        protected IFinishedBackgroundTask PerformTaskInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler, object taskData)
        {
            return _runningBackgroundTaskState.PerformTaskInBackground(taskName, taskHandler, taskData);
        }

        protected bool IsWaitingForBackgroundTask()
        {
            return _runningBackgroundTaskState.IsWaitingForBackgroundTask();
        }
        protected void RequestCancelOfRunningBackgroundTask()
        {
            _runningBackgroundTaskState.RequestCancelOfRunningBackgroundTask();
        }

        #endregion

        #region Private Stuff

        private readonly RunningBackgroundTaskState _runningBackgroundTaskState;
        private readonly IWorkflowWithBackgroundTaskContext _workflowContext;


        #endregion
    }
}
