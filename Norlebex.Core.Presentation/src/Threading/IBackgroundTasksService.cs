using System;

namespace Norlebex.Core.Presentation.Threading
{
    /// <summary>
    /// Interface for background tasks execution.
    /// </summary>
    public interface IBackgroundTasksService
    {
        /// <summary>
        /// Performs an action in the background. The method returns immediatly.
        /// </summary>
        /// <param name="taskName">the name of the task</param>
        /// <param name="taskHandler">the function to perform the task and return the result</param>
        /// <param name="callbackHandler">the function to be called when the task has been finished, the <see cref="Result{TResult}"/> will be process inside tis function.</param>
        /// <param name="taskData">the data of the task that is passed to the taskHandler</param>
        /// <returns>the IBackgroundTask instance that represent the execution context of the task.</returns>
        IBackgroundTask PerformInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler, Action<IFinishedBackgroundTask> callbackHandler, object taskData);
    }
}
