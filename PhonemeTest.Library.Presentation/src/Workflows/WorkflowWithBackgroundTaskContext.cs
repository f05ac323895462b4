/*
 * Holds the three services a background-task workflow engine needs; the constructor runs each
 * argument through Guard.ArgumentNotNull and stores what that returns.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.Workflows;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows
{
    public class WorkflowWithBackgroundTaskContext : IWorkflowWithBackgroundTaskContext
    {
        public WorkflowWithBackgroundTaskContext(IBackgroundTasksService backgroundTasksService, IWorkflowRegistrationManagement workflowRegistrationManagement, IDispatcher dispatcher)
        {
            BackgroundTasksService = Guard.ArgumentNotNull(backgroundTasksService, nameof(backgroundTasksService));
            WorkflowRegistrationManagement = Guard.ArgumentNotNull(workflowRegistrationManagement, nameof(workflowRegistrationManagement));
            Dispatcher = Guard.ArgumentNotNull(dispatcher, nameof(dispatcher));
        }

        /// <summary>
        /// Private setters mean these values are assigned only in the constructor and cannot be
        /// replaced from outside.
        /// </summary>
        public IBackgroundTasksService BackgroundTasksService { get; private set; }
        public IWorkflowRegistrationManagement WorkflowRegistrationManagement { get; private set; }
        public IDispatcher Dispatcher { get; private set; }
    }
}
