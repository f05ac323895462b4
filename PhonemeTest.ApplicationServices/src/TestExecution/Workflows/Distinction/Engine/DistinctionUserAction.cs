namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine
{
    /// <summary>
    /// Represents the action user can do with running workflow.
    /// </summary>
    public enum DistinctionUserAction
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
        /// Confirms training 
        /// </summary>
        Continue,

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
