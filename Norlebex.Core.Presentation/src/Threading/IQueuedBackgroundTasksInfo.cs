namespace Norlebex.Core.Presentation.Threading
{
    using System.ComponentModel;
    using Norlebex.Core.Presentation.Collections;

    /// <summary>
    /// Contains information about queued background tasks
    /// </summary>
    public interface IQueuedBackgroundTasksInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the maximum count of parallel executing background tasks.
        /// </summary>
        int MaxParallelBackgroundTasksCount { get; }

        /// <summary>
        /// All queued background tasks.
        /// </summary>
        IReadOnlyObservableCollection<IQueuedBackgroundTask> QueuedTasks { get; }

        /// <summary>
        /// All currently running background tasks.
        /// </summary>
        IReadOnlyObservableCollection<IQueuedBackgroundTask> RunningTasks { get; }
    }
}
