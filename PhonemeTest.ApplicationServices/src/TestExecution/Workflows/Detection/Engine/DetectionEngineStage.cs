namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine
{
    /// <summary>
    /// Enum that defines stages of detection execution.
    /// </summary>
    public enum DetectionEngineStage
    {
        /// <summary>
        /// Detection engine is being initialized. All required information (such as initial speed factors) is gathered.
        /// Until initialization is completed no other runs are allowed and estimated durations are not visible.
        /// </summary>
        InitializingStartVolumes,

        /// <summary>
        /// Detection is ready for run.
        /// User can change estimated duration (speed).
        /// </summary>
        TestReady,

        /// <summary>
        /// Detection sequence is running.
        /// User cannot change estimated duration (speed).
        /// </summary>
        TestRunning,

        /// <summary>
        /// Detection sequence is being aborting gracefully.
        /// User cannot do anything.
        /// </summary>
        TestAborting,

        /// <summary>
        /// Full sweep answer was answered Yes.
        /// </summary>
        TestMuteAnsweredYes,

        /// <summary>
        /// Detection sequence has ended.
        /// </summary>
        TestCompleted,

        /// <summary>
        /// User is handling professional test sequence.
        /// User can control volume of sound and can start new run after changing level slider position (stop, change level, play).
        /// </summary>
        ProfessionalTestRunning,

        /// <summary>
        /// Detection run is completed. This is terminating stage from which workflow can be terminated.
        /// </summary>
        Completed,
    }
}
