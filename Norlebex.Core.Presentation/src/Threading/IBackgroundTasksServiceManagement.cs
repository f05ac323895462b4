namespace Norlebex.Core.Presentation.Threading
{
    using System;

    /// <summary>
    /// Interface to manage background tasks execution
    /// </summary>
    public interface IBackgroundTasksServiceManagement : IBackgroundTasksService
    {
        /// <summary>
        /// Is raised when a task execution is started.
        /// </summary>
        event EventHandler<EventArgs<IBackgroundTask>> TaskStarted;
        
        /// <summary>
        /// is raised when a tasks execution is ended.
        /// </summary>
        event EventHandler<EventArgs<IBackgroundTask>> TaskEnded;

        /// <summary>
        /// Gets a value indicating whether the shutdown has been initiated.
        /// </summary>
        bool IsShutdownInitiated { get; }

        /// <summary>
        /// Initializes a shutdown.
        /// </summary>
        void InitializeShutdown();

        /// <summary>
        /// counts the running background tasks
        /// </summary>
        int RunningBackgroundTasksCount { get; }

        /// <summary>
        /// Is raised when the running background tasks count has been changed.
        /// </summary>
        event EventHandler RunningBackgroundTasksCountChanged;

        /// <summary>
        /// Requests to cancel all running tasks
        /// </summary>
        void RequestCancelForAllRunningTasks();
    }
}
