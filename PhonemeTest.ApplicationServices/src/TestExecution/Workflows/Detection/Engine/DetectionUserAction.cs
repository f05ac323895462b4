namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine
{
    /// <summary>
    /// Represents the action user can do with running workflow.
    /// </summary>
    public enum DetectionUserAction
    {
        /// <summary>
        /// Start the test.
        /// </summary>
        StartTest,

        /// <summary>
        /// Start the professional test.
        /// </summary>
        StartProfessionalTest,

        /// <summary>
        /// Cancels the workflow.
        /// </summary>
        Cancel,

        /// <summary>
        /// If full sweep is answered yes, this action stops the sound and do not allow to turn the sound back on.
        /// </summary>
        MuteAnsweredYes,

        /// <summary>
        /// Finishes current sequence.
        /// </summary>
        FinishSequence,

        /// <summary>
        /// Finishes the workflow.
        /// </summary>
        Finish,

        /// <summary>
        /// Menu shutdown <see cref="INavigationMenu.Shutdown()"/> is called.
        /// </summary>
        Shutdown,
    }
}
