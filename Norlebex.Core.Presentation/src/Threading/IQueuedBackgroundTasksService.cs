namespace Norlebex.Core.Presentation.Threading
{
    using System;

    /// <summary>
    /// A background tasks service which queues tasks if there are already running many tasks.
    /// </summary>
    public interface IQueuedBackgroundTasksService
    {
        /// <summary>
        /// Gets an element that contains information about queued and running background tasks
        /// </summary>
        IQueuedBackgroundTasksInfo QueuedBackgroundTasksInfo { get; }

        /// <summary>
        /// Queues to perform an action in the background. The method returns immediatly.
        /// </summary>
        /// <param name="taskName">the name of the task</param>
        /// <param name="taskHandler">the function to perform the task and return the result</param>
        /// <param name="callbackHandler">the function to be called when the task has been finished, the <see cref="Result{TResult}"/> will be process inside to this function.</param>
        /// <param name="taskData">the data of the task that is passed to the taskHandler</param>
        /// <returns>the IQueuedBackgroundTask instance that represent the execution context of the task.</returns>
        IQueuedBackgroundTask QueueToPerformInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler, Action<IFinishedBackgroundTask> callbackHandler, object taskData);
    }
}
