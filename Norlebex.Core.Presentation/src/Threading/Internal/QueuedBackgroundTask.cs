/*
 * Holds a queued task's arguments until the queue service starts it, then keeps the
 * IBackgroundTask returned by the background service. Its completion callback goes back to the
 * owning queue through FinishTask, which runs the caller's handler. If canceling is allowed before
 * the task starts, the task never starts; after it starts, canceling is passed on as a cancel
 * request.
 */
using System;
using System.Windows.Threading;
using JetBrains.Annotations;

namespace Norlebex.Core.Presentation.Threading.Internal
{
    internal class QueuedBackgroundTask : IQueuedBackgroundTask
    {
        private readonly IQueuedBackgroundTasksInternal _queuedBackgroundTasksInternal;

        /// <summary>
        /// Null until StartPerformInBackground succeeds; HasStarted and MappedBackgroundTask depend
        /// on it.
        /// </summary>
        private IBackgroundTask _backgroundTask;

        private bool _allowCanceling;

        internal QueuedBackgroundTask(IQueuedBackgroundTasksInternal queuedBackgroundTasksInternal, string taskName,
            Func<IBackgroundTaskUpdate, object> taskHandler, Action<IFinishedBackgroundTask> callbackHandler,
            DispatcherPriority dispatcherPriority, object taskData)
        {
            _queuedBackgroundTasksInternal = queuedBackgroundTasksInternal;
            TaskName = taskName;
            TaskHandler = taskHandler;
            CallbackHandler = callbackHandler;
            DispatcherPriority = dispatcherPriority;
            TaskData = taskData;
        }

        [NotNull]
        public Func<IBackgroundTaskUpdate, object> TaskHandler { get; private set; }

        [NotNull]
        public Action<IFinishedBackgroundTask> CallbackHandler { get; private set; }

        [CanBeNull]
        public object TaskData { get; private set; }

        public DispatcherPriority DispatcherPriority { get; private set; }

        public string TaskName { get; private set; }

        public bool HasStarted
        {
            get { return _backgroundTask != null; }
        }

        public IBackgroundTask MappedBackgroundTask
        {
            get { return _backgroundTask; }
        }

        /// <summary>
        /// The flag is set first, so a task not yet started refuses to start later. An already
        /// started task is asked to cancel directly.
        /// </summary>
        public void AllowCanceling()
        {
            _allowCanceling = true;

            if (_backgroundTask != null)
                _backgroundTask.RequestCancel();
        }

        public bool StartPerformInBackground(IBackgroundTasksService backgroundTasksService)
        {
            Guard.ArgumentNotNull(backgroundTasksService, "backgroundTasksService");
            
            // Returning false tells the queue service to drop the task instead of counting it as
            // running.
            if (_allowCanceling)
                return false;

            // OnBackgroundTaskFinished is passed in place of the caller's handler, so completion
            // reaches the queue before the caller.
            _backgroundTask = backgroundTasksService.PerformInBackground(TaskName, TaskHandler, OnBackgroundTaskFinished, TaskData);

            return true;
        }

        private void OnBackgroundTaskFinished(IFinishedBackgroundTask finishedTask)
        {
            // Passes the original CallbackHandler so the queue can invoke it before freeing the
            // running slot.
            _queuedBackgroundTasksInternal.FinishTask(this, CallbackHandler, finishedTask);
        }
    }
}
