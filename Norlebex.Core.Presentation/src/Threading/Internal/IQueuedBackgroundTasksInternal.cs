using System;

namespace Norlebex.Core.Presentation.Threading.Internal
{
    /// <summary>
    /// Interface of internal background task management.
    /// </summary>
    internal interface IQueuedBackgroundTasksInternal
    {
        /// <summary>
        /// Finishes the task.
        /// </summary>
        /// <param name="queuedBackgroundTask">the queued background task</param>
        /// <param name="finishCallbackHandler">the callback handler</param>
        /// <param name="task">a worker's background task</param>
        void FinishTask(QueuedBackgroundTask queuedBackgroundTask, Action<IFinishedBackgroundTask> finishCallbackHandler, IFinishedBackgroundTask task);
    }
}
