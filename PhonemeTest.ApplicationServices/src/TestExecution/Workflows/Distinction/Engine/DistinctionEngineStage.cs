namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine
{
    /// <summary>
    /// Enum that defines stages of distinction execution.
    /// </summary>
    public enum DistinctionEngineStage
    {
        /// <summary>
        /// Engine is being initialized and part of the test for first time (all sequences are going to be created).
        /// Until initialization is completed no other runs are allowed and estimated durations are not visible.
        /// </summary>
        InitializingSequences,

        /// <summary>
        /// Engine is initialized and test is part of the test for first time.
        /// This is controlling stage. Engine switches to a <see cref="DistinctionEngineStage.TrainingReady"/> or <see cref="DistinctionEngineStage.TestReady"/> based on users choice.
        /// </summary>
        SequencesReady,

        /// <summary>
        /// Engine is ready for starting a training mode.
        /// User can change estimated duration (speed).
        /// </summary>
        TrainingReady,

        /// <summary>
        /// Sequence running in a training mode. It is either stopped normally, or aborted by a user or due to an error.
        /// </summary>
        TrainingRunning,

        /// <summary>
        /// Training is completed.
        /// </summary>
        TrainingCompleted,

        /// <summary>
        /// Engine is ready for starting a test run.
        /// User can change estimated duration (speed).
        /// </summary>
        TestReady,

        /// <summary>
        /// Sequence running in test mode. It is either stopped normally, or aborted by a user or due to an error.
        /// </summary>
        TestRunning,

        /// <summary>
        /// Paradigm is being aborting gracefully. User is not allowed to do anything.
        /// </summary>
        TestAborting,

        /// <summary>
        /// Test was completed.
        /// </summary>
        TestCompleted,

        /// <summary>
        /// The next sequence is selected to be set in the <see cref="DistinctionEngineStage.TestReady"/>.
        /// </summary>
        NextSequence,

        /// <summary>
        /// Distinction run is completed. This is terminating stage from which workflow can be terminated.
        /// </summary>
        Completed,
    }
}
