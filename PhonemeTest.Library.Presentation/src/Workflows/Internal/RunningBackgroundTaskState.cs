using System;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.Threading.Tasks;
using Norlebex.PhonemeTest.Library.Presentation.Common;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Internal
{
    /// <summary>
    /// Lets the UI thread wait for one short background task while still processing messages, by
    /// running a nested dispatcher frame until the task reports completion.
    /// </summary>
    internal class RunningBackgroundTaskState
    {
        private readonly IDispatcher _dispatcher;
        private readonly Func<IBackgroundTasksService> _getBackgroundTasksServiceCallback;
        private readonly DispatcherFrame _dispatcherFrame = new DispatcherFrame();
        private readonly UpdatingState _waitingUpdatingState = new UpdatingState();
        private IFinishedBackgroundTask _lastFinishedBackgroundTask;
        private IBackgroundTask _runningBackgroundTask;


        public RunningBackgroundTaskState(IDispatcher dispatcher, Func<IBackgroundTasksService> getBackgroundTasksServiceCallback)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            _getBackgroundTasksServiceCallback = Guard.ArgumentNotNull(getBackgroundTasksServiceCallback, "getBackgroundTasksServiceCallback");
        }


        /// <summary>
        /// Actually executes a given task <see cref="IBackgroundTask"/> asynchronously but waits for it to finish, before it returns.<br />
        /// Since the calling (GUI) thread will wait for the task to finish this should only be used for tasks that finish very fast.
        /// </summary>
        /// <param name="taskName">Name of the task that is used i.e. for logging purposes.</param>
        /// <param name="taskHandler">The task handler to be executed in the background.</param>
        /// <param name="taskData">Optional additional data a task might need while executing.</param>
        public IFinishedBackgroundTask PerformTaskInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler, object taskData)
        {
            // Only one wait at a time: the single frame and the last-result field are shared, so a
            // nested call would overwrite them.
            if (_waitingUpdatingState.IsUpdating)
            {
                throw new NotSupportedException("Only synchronous waiting for one background task allowed at a time!");
            }

            using (_waitingUpdatingState.MarkAsUpdating())
            {
                var tasksService = _getBackgroundTasksServiceCallback();
                _runningBackgroundTask = tasksService.PerformInBackground(taskName, taskHandler, BackgroundTaskFinished, taskData);
                try
                {
                    // The previous completion left Continue false, and PushFrame would return at
                    // once without this reset.
                    _dispatcherFrame.Continue = true;
                    // Runs a nested message loop, so the screen keeps responding; returns once
                    // BackgroundTaskFinished sets Continue to false.
                    _dispatcher.PushFrame(_dispatcherFrame);
                    // Holds the result stored by BackgroundTaskFinished for this task.
                    return _lastFinishedBackgroundTask;
                }
                finally
                {
                    _runningBackgroundTask = null;
                }
            }
        }


        /// <summary>
        /// Indicates whether the calling thread is currently waiting for a <see cref="IBackgroundTask"/> to finish.
        /// </summary>
        public bool IsWaitingForBackgroundTask()
        {
            return _waitingUpdatingState.IsUpdating;
        }


        /// <summary>
        /// Requests cancellation of the running <see cref="IBackgroundTask"/>.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown when no task is running at all and thereby canceling is not possible.</exception>
        public void RequestCancelOfRunningBackgroundTask()
        {
            // While waiting, _runningBackgroundTask holds the task started by
            // PerformTaskInBackground.
            if (!IsWaitingForBackgroundTask())
            {
                throw new InvalidOperationException("Canceling is not possible since there is no task currently running");
            }

            _runningBackgroundTask.RequestCancel();
        }


        /// <summary>
        /// Completion callback: stores the result and ends the nested frame pushed in
        /// PerformTaskInBackground.
        /// </summary>
        private void BackgroundTaskFinished(IFinishedBackgroundTask finishedBackgroundTask)
        {
            _lastFinishedBackgroundTask = finishedBackgroundTask;
            _dispatcherFrame.Continue = false;
        }
    }
}
