namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Possible results of a workflow
    /// </summary>
    public enum WorkflowResult
    {
        /// <summary>
        /// The workflow finished successfully.
        /// </summary>
        Successful = 0,

        /// <summary>
        /// The workflow has been canceled.
        /// </summary>
        Canceled = 1,

        /// <summary>
        /// The workflow has failed.
        /// </summary>
        Failed = 2
    }
}
