namespace Norlebex.PhonemeTest.Library.Presentation.Workflows
{
    /// <summary>
    /// The possible result of a shutdown supported workflow with result.
    /// </summary>
    public enum ShutdownSupportedWorkflowResult
    {
        /// <summary>
        /// The workflow was successfully completed.
        /// </summary>
        Successful,

        /// <summary>
        /// The workflow was canceled by user.
        /// </summary>
        Canceled,

        /// <summary>
        /// The workflow is shut down (e.g. shutdown of application)
        /// </summary>
        Shutdown
    }
}
