namespace Norlebex.Core.Presentation.Threading
{
    /// <summary>
    /// Interface for the execution context of a background task which was queued
    /// </summary>
    public interface IQueuedBackgroundTask
    {
        /// <summary>
        /// Gets a value indicating whether the QueuedBackgroundTask was taken by the QueuedBackgroundTasksService
        /// </summary>
        bool HasStarted { get; }

        /// <summary>
        /// The background task that is represented by this QueuedBackgroundTask.
        /// </summary>
        IBackgroundTask MappedBackgroundTask { get; }

        /// <summary>
        /// Requests a cancelation of this background task handling.
        /// </summary>
        void AllowCanceling();
    }
}
