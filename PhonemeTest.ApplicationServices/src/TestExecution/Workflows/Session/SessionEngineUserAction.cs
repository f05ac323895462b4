namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    /// <summary>
    /// Represents an action user can do with a running session workflow.
    /// </summary>
    public enum SessionEngineUserAction
    {
        /// <summary>
        /// Start detection sequence.
        /// </summary>
        StartDetection,

        /// <summary>
        /// Start recognition sequence.
        /// </summary>
        StartRecognition,

        /// <summary>
        /// Start distinction sequence.
        /// </summary>
        StartDistinction,

        /// <summary>
        /// Delete detection result.
        /// </summary>
        DeleteDetectionResult,

        /// <summary>
        /// Confirm deletion of detection result.
        /// </summary>
        ConfirmDeleteDetectionResult,

        /// <summary>
        /// Delete distinction result.
        /// </summary>
        DeleteDistinctionResult,

        /// <summary>
        /// Confirm deletion of distinction result.
        /// </summary>
        ConfirmDeleteDistinctionResult,

        /// <summary>
        /// Delete recognition result.
        /// </summary>
        DeleteRecognitionResult,

        /// <summary>
        /// Confirm deletion of recognition result.
        /// </summary>
        ConfirmDeleteRecognitionResult,

        /// <summary>
        /// Cancel currently running sequence.
        /// </summary>
        Cancel,

        /// <summary>
        /// Confirm quit session without saving.
        /// </summary>
        ConfirmQuitSession,

        /// <summary>
        /// Confirm quit session and save result to Noah.
        /// </summary>
        ConfirmQuitSessionAndSave,

        /// <summary>
        /// Jump directly to the result screen of a session.
        /// </summary>
        ViewResultScreen,

        /// <summary>
        /// Shut down the menu.
        /// </summary>
        Shutdown,
    }
}
