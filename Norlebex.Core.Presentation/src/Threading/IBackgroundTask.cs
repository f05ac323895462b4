namespace Norlebex.Core.Presentation.Threading
{
    using System.ComponentModel;
    using Norlebex.Core.Presentation.Threading.Tasks;

    /// <summary>
    /// Interface for the execution context of a background task
    /// </summary>
    public interface IBackgroundTask : ITask, INotifyPropertyChanged
    {
        /// <summary>
        /// Determines whether the task is being started and dispatched
        /// </summary>
        /// <returns>true if the task is being started and dispatched</returns>
        bool IsDispatched();
    }
}
