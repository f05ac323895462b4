/*
 * Queues tasks and starts them through IBackgroundTasksService, keeping the number running within
 * the limit held in QueuedBackgroundTasksInfo. Adding a task and finishing one both call
 * TryPerformQueuedTasks, which moves tasks from the front of the queue into the running list in
 * order. FinishTask, reached from each task's completion callback, runs the caller's handler and
 * then frees the slot even if the handler throws. The info object shares both collections, so
 * observers see every queue and run change.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using JetBrains.Annotations;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Threading.Internal;

namespace Norlebex.Core.Presentation.Threading
{
    internal class QueuedBackgroundTasksService : IQueuedBackgroundTasksService, IQueuedBackgroundTasksInternal
    {
        private const DispatcherPriority DefaultDispatchPriority = DispatcherPriority.Normal;

        private readonly IBackgroundTasksService _backgroundTasksService;

        private readonly BulkObservableCollection<IQueuedBackgroundTask> _queuedTasks = new BulkObservableCollection<IQueuedBackgroundTask>();

        private readonly BulkObservableCollection<IQueuedBackgroundTask> _runningTasks = new BulkObservableCollection<IQueuedBackgroundTask>();

        private readonly QueuedBackgroundTasksInfo _queuedBackgroundTasksInfo;

        public QueuedBackgroundTasksService(IBackgroundTasksService backgroundTasksService)
        {
            _backgroundTasksService = Guard.ArgumentNotNull(backgroundTasksService, "backgroundTasksService");

            _queuedBackgroundTasksInfo = new QueuedBackgroundTasksInfo(_queuedTasks, _runningTasks);
        }

        /// <summary>
        /// Returns this so it can be chained after construction. A raised limit takes effect only
        /// at the next queue or finish, because no start is attempted here.
        /// </summary>
        public QueuedBackgroundTasksService Initialize(int maxParallelBackgroundTasksCount)
        {
            // Zero or negative limits are rejected, since the start loop could then never run a
            // task.
            if(maxParallelBackgroundTasksCount <=0)
                throw new ArgumentException("The value of maxParallelBackgroundTasksCount has to be at least 1");

            _queuedBackgroundTasksInfo.Update(maxParallelBackgroundTasksCount);
            
            return this;
        }

        public IQueuedBackgroundTasksInfo QueuedBackgroundTasksInfo
        {
            get
            {
                return _queuedBackgroundTasksInfo;
            }
        }

        public IQueuedBackgroundTask QueueToPerformInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler,
            Action<IFinishedBackgroundTask> callbackHandler, object taskData)
        {
            Guard.ArgumentNotNull(taskName, "taskName");
            Guard.ArgumentNotNull(taskHandler, "taskHandler");
            Guard.ArgumentNotNull(callbackHandler, "callbackHandler");
            
            var queuedTask = new QueuedBackgroundTask(this, taskName, taskHandler, callbackHandler, DefaultDispatchPriority, taskData);

            _queuedTasks.Add(queuedTask);
            
            // With a limit of 2 and two tasks running, the new task stays queued until one of
            // those tasks finishes.
            TryPerformQueuedTasks();
            
            return queuedTask;
        }

        void IQueuedBackgroundTasksInternal.FinishTask(QueuedBackgroundTask queuedBackgroundTask, Action<IFinishedBackgroundTask> finishCallbackHandler, IFinishedBackgroundTask task)
        {
            try
            {
                // The caller's handler runs first; only afterwards is the task's slot released.
                finishCallbackHandler.Invoke(task);
            }
            finally
            {
               // Removing before retrying frees the slot. In the other order the running count
               // would still include this task, and nothing new would start.
               _runningTasks.Remove(queuedBackgroundTask);
                TryPerformQueuedTasks();
            }
        }

        private void TryPerformQueuedTasks()
        {
            // Example: with a limit of 1, an empty running list and a queue of A then B, A is
            // removed and started. The running count then reaches 1, the loop stops, and B waits.
            while (_queuedTasks.Count > 0 && _runningTasks.Count < _queuedBackgroundTasksInfo.MaxParallelBackgroundTasksCount)
            {
                var queuedTask = (QueuedBackgroundTask)_queuedTasks[0];
                _queuedTasks.RemoveAt(0);

                // A task whose canceling was allowed before it started returns false. It is
                // dropped from the queue without running or taking a slot.
                if (queuedTask.StartPerformInBackground(_backgroundTasksService))
                    _runningTasks.Add(queuedTask);
            }
        }
    }
}
