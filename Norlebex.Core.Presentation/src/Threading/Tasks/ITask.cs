namespace Norlebex.Core.Presentation.Threading.Tasks
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Interface for the execution context of a background task
    /// </summary>
    public interface ITask : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the state of the task.
        /// </summary>
        TaskState State { get; }

        /// <summary>
        /// Gets the current info of the task.
        /// </summary>
        object CurrentInfo { get; }

        /// <summary>
        /// Gets the percentage finished from 0.00 to 1.00 value
        /// </summary>
        double PercentageFinished { get; }

        /// <summary>
        /// Gets the task execution time.
        /// </summary>
        TimeSpan ExecutionTime { get; }
        
        /// <summary>
        /// Requests to cancel the task
        /// </summary>
        void RequestCancel();
    }
}
