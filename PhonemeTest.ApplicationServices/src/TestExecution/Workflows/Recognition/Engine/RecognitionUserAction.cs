namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine
{
    /// <summary>
    /// Represents the action user can do with running workflow.
    /// </summary>
    public enum RecognitionUserAction
    {
        /// <summary>
        /// Start the training.
        /// </summary>
        StartTraining,

        /// <summary>
        /// Start the test.
        /// </summary>
        StartTest,

        /// <summary>
        /// Cancels the workflow.
        /// </summary>
        Cancel,

        /// <summary>
        /// Menu shutdown <see cref="INavigationMenu.Shutdown()"/> is called.
        /// </summary>
        Shutdown,

        /// <summary>
        /// Finishes current sequence.
        /// </summary>
        FinishSequence,

        /// <summary>
        /// Finishes the workflow.
        /// </summary>
        Finish
    }
}
