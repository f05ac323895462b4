namespace Norlebex.Core.Presentation.Threading
{
    using Norlebex.Core.Presentation.Threading.Tasks;

    /// <summary>
    /// Interface for notifying the status of a background task
    /// </summary>
    public interface IBackgroundTaskUpdate : ITaskUpdate
    {
        /// <summary>
        /// Gets the task data.
        /// </summary>
        object TaskData { get; }
    }
}
