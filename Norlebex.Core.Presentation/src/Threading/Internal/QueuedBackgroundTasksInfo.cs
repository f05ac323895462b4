/*
 * Exposes read-only views of the queued and running collections together with the limit on
 * parallel tasks, and raises PropertyChanged when that limit changes.
 */
using System.ComponentModel;

namespace Norlebex.Core.Presentation.Threading.Internal
{
    internal sealed class QueuedBackgroundTasksInfo : INotifyPropertyChanged, IQueuedBackgroundTasksInfo
    {
        /// <summary>
        /// Until the queue service is initialized with another value, at most one task runs at a
        /// time.
        /// </summary>
        private const int InitialMaxParallelBackgroundTasksCount = 1;
        private int _maxParallelBackgroundTasksCount = InitialMaxParallelBackgroundTasksCount;

        internal QueuedBackgroundTasksInfo(Collections.IReadOnlyObservableCollection<IQueuedBackgroundTask> queuedTasks,
            Collections.IReadOnlyObservableCollection<IQueuedBackgroundTask> runningTasks)
        {
            // Keeps the given collection instances, so later changes to them show through
            // QueuedTasks and RunningTasks.
            QueuedTasks = Guard.ArgumentNotNull(queuedTasks, "queuedTasks");
            RunningTasks = Guard.ArgumentNotNull(runningTasks, "runningTasks");
        }

        public bool Update(int maxParallelBackgroundTasksCount)
        {
            // Returns the result of ChangeAndNotify, naming the changed property through the
            // lambda.
            return PropertyChanged.ChangeAndNotify(ref _maxParallelBackgroundTasksCount, maxParallelBackgroundTasksCount, this, () => MaxParallelBackgroundTasksCount);
        }

        public int MaxParallelBackgroundTasksCount
        {
            get { return _maxParallelBackgroundTasksCount; }
        }

        public Collections.IReadOnlyObservableCollection<IQueuedBackgroundTask> QueuedTasks { get; private set; }
        public Collections.IReadOnlyObservableCollection<IQueuedBackgroundTask> RunningTasks { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
