namespace Norlebex.Core.Presentation.Threading.Tasks
{
    /// <summary>
    /// Possible states of a background process
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// Task is running.
        /// </summary>
        Running = 0,

        /// <summary>
        /// Task cancel has been requested.
        /// </summary>
        CancelRequested,

        /// <summary>
        /// Task completed successfully.
        /// </summary>
        Finished,
        
        /// <summary>
        /// Task failed or aborted (only for debugging).
        /// </summary>
        NotCompleted
    }
}
