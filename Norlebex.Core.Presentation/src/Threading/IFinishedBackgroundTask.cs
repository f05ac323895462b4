namespace Norlebex.Core.Presentation.Threading
{
    /// <summary>
    /// Interface for accessing the results of a given background task
    /// </summary>
    public interface IFinishedBackgroundTask
    {
        /// <summary>
        /// Finishes the task execution and returns the result
        /// </summary>
        /// <returns>the result of the task</returns>
        object EndTask();

        /// <summary>
        /// Finishes the task execution and returns the result
        /// </summary>
        /// <typeparam name="TResult">the interface of the result</typeparam>
        /// <returns>the result of the task</returns>
        TResult EndTask<TResult>();

        /// <summary>
        /// Gets the task data.
        /// </summary>
        object TaskData { get; }

        /// <summary>
        /// Gets a value indicating whether, an exception occured during task execution.
        /// </summary>
        bool ExceptionOccurred { get; }
    }
}
