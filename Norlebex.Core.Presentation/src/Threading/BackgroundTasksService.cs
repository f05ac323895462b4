/*
 * Starts named background tasks, tracks them in a locked list while they run, and reports when
 * tasks start, end and change the running count. PerformInBackground creates a BackgroundTask,
 * registers it, and starts it with BackgroundTaskFinished as its completion callback. That
 * callback finishes the task through the dispatcher and then unregisters it, even if finishing
 * fails. Registering and unregistering raise TaskStarted or TaskEnded directly. They also merge
 * count-change notifications into one pending dispatcher call through a shared DispatchRecord.
 * Once shutdown is initiated by InitializeShutdown or Dispose, new tasks are returned without
 * being started, and Dispose cancels every still-running task and waits for each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using JetBrains.Annotations;
using Norlebex.Core.Collections;
using Norlebex.Core.Presentation.Threading.Internal;

namespace Norlebex.Core.Presentation.Threading
{
    internal sealed class BackgroundTasksService : IBackgroundTasksService, IBackgroundTasksServiceManagement, IDisposable
    {
        /// <summary>
        /// Every task this service creates gets this priority; callers cannot choose another.
        /// </summary>
        private const DispatcherPriority DefaultDispatchPriority = DispatcherPriority.Normal;

        /// <summary>
        /// Shared by every count-change notification. Several register or unregister calls made
        /// before the dispatcher runs therefore produce only one
        /// RunningBackgroundTasksCountChanged.
        /// </summary>
        private readonly DispatchRecord _dispatchRecord = new DispatchRecord();
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Guards only _runningTasks; events and logging happen outside it.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly IBackgroundTasksLogService _logService;
        /// <summary>
        /// Holds tasks from registration until their completion callback unregisters them, or until
        /// Dispose clears them. It is read and written only under _lockObject.
        /// </summary>
        private readonly List<BackgroundTask> _runningTasks = new List<BackgroundTask>();
        private bool _isDisposed;

        public BackgroundTasksService([NotNull] IDispatcher dispatcher, [NotNull] IBackgroundTasksLogService logService)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        public IBackgroundTask PerformInBackground([NotNull] string taskName, [NotNull] Func<IBackgroundTaskUpdate, object> taskHandler,
            [NotNull] Action<IFinishedBackgroundTask> callbackHandler, object taskData)
        {
            Guard.ArgumentNotNullOrEmpty(taskName, "taskName");
            Guard.ArgumentNotNull(taskHandler, "taskHandler");
            Guard.ArgumentNotNull(callbackHandler, "callbackHandler");

            // The task is built before the shutdown check, so callers always get a handle back,
            // even when nothing will run.
            var newTask = new BackgroundTask(taskName, taskHandler, callbackHandler, DefaultDispatchPriority, taskData);

            // After shutdown the new task is returned without being registered or started, so it
            // never enters the running count.
            if (IsShutdownInitiated)
            {
                _logService.DebugFormat("Shutdown initiated. Task '{0}' ignored.", taskName);
                return newTask;
            }

            _logService.DebugFormat("Start task '{0}' in background.", taskName);

            // The task is registered before it starts. A task that completes at once is then
            // already in the list when BackgroundTaskFinished removes it, and TaskStarted comes
            // before TaskEnded.
            RegisterRunningTask(newTask);

            try
            {
                newTask.StartInBackground(BackgroundTaskFinished);
            }
            catch
            {
                // If starting throws, the registration is undone, raising TaskEnded and a count
                // change, before the exception is rethrown. The count then never includes a task
                // that did not start.
                UnregisterRunningTask(newTask);
                throw;
            }
            

            return newTask;
        }

        public event EventHandler<EventArgs<IBackgroundTask>> TaskStarted;
        public event EventHandler<EventArgs<IBackgroundTask>> TaskEnded;
        /// <summary>
        /// Set by InitializeShutdown or Dispose and never reset.
        /// </summary>
        public bool IsShutdownInitiated { get; private set; }

        public void InitializeShutdown()
        {
            _logService.Debug("InitializeShutdown requested. No more tasks will be started anymore.");
            IsShutdownInitiated = true;
        }

        public int RunningBackgroundTasksCount
        {
            get
            {
                lock (_lockObject)
                {
                    return _runningTasks.Count;
                }
            }
        }

        public event EventHandler RunningBackgroundTasksCountChanged;

        /// <summary>
        /// Only requests cancellation. Tasks stay in the list until their own completion callback
        /// unregisters them.
        /// </summary>
        public void RequestCancelForAllRunningTasks()
        {
            lock (_lockObject)
            {
                _runningTasks.Foreach(task => task.RequestCancel());
            }
        }

        private void BackgroundTaskFinished(IAsyncResult result)
        {
            // The async state passed back is expected to be the BackgroundTask itself; any other
            // object makes this cast throw.
            var backgroundTask = (BackgroundTask)result.AsyncState;

            try
            {
                try
                {
                    _logService.DebugFormat("Dispatch finishing of task '{0}'.", backgroundTask.Name);

                    // Errors from finishing are logged and swallowed, and the finally block still
                    // unregisters the task. A failing callback therefore never leaves the task
                    // counted as running.
                    backgroundTask.Finish(_dispatcher);
                }
                catch (Exception e)
                {
                    _logService.Error("Finish dispatching failed.", e);
                }
            }
            finally
            {
                UnregisterRunningTask(backgroundTask);
            }

            _logService.DebugFormat("Task '{0}' has been ended.", backgroundTask.Name);
        }

        private void RegisterRunningTask(BackgroundTask backgroundTask)
        {
            lock (_lockObject)
            {
                _runningTasks.Add(backgroundTask);
            }

            // Events are raised after the lock is released, so handlers can read
            // RunningBackgroundTasksCount without waiting on this thread.
            TaskStarted.Notify(this, new EventArgs<IBackgroundTask>(backgroundTask));
            DispatchRaiseRunningBackgroundTasksCountChanged();
        }

        private void UnregisterRunningTask(BackgroundTask backgroundTask)
        {
            lock (_lockObject)
            {
                _runningTasks.Remove(backgroundTask);
            }

            TaskEnded.Notify(this, new EventArgs<IBackgroundTask>(backgroundTask));
            DispatchRaiseRunningBackgroundTasksCountChanged();
        }

        private void DispatchRaiseRunningBackgroundTasksCountChanged()
        {
            // Runs the event later on the dispatcher at the priority cast from
            // DispatchReason.DataChange, not on the thread that changed the list.
            _dispatcher.DispatchActionOnce(_dispatchRecord, DispatchReason.DataChange, RaiseRunningBackgroundTasksCountChanged);
        }

        private void RaiseRunningBackgroundTasksCountChanged()
        {
            RunningBackgroundTasksCountChanged.Notify(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            // Second and later calls return at once.
            if (_isDisposed)
                return;

            _isDisposed = true;

            IsShutdownInitiated = true;

            BackgroundTask[] backgroundTasks;

            lock (_lockObject)
            {
                // The list is copied and cleared under the lock so the waiting below happens
                // outside it. Completion callbacks of these tasks then remove nothing from the
                // list but still raise TaskEnded.
                backgroundTasks = _runningTasks.Cast<BackgroundTask>().ToArray();
                _runningTasks.Clear();
            }

            if (backgroundTasks.Length > 0)
            {
                _logService.DebugFormat("Going to wait for {0} running background tasks.", backgroundTasks.Length);

                foreach (var backgroundTask in backgroundTasks)
                {
                    // Tasks are cancelled and waited for one after another, so Dispose blocks
                    // until the last of them has finished.
                    backgroundTask.RequestCancel();

                    _logService.DebugFormat("Wait for task '{0}'.", backgroundTask.Name);

                    backgroundTask.WaitUntilTaskIsFinished();
                }
            }

            _logService.Debug("Service disposed.");
        }
    }
}
