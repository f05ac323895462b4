namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine
{
    /// <summary>
    /// Enum that defines stages of configuration editing.
    /// </summary>
    public enum EditConfigurationEngineStage
    {
        /// <summary>
        /// Detection engine is being initialized. All required information (such as initial speed factors and configuration) is gathered.
        /// Until initialization is completed no other runs are allowed. User cannot save configuration.
        /// User can create new configuration and add phonemes to the detection and distinction configuration.
        /// </summary>
        Initializing,

        /// <summary>
        /// A sequence is running (presents the detected stimulation phoneme in left extra-aural to the user right now).
        /// All save and cancel buttons are disabled.
        /// </summary>
        ConfigurationRunning,

        /// <summary>
        /// Configuration can be edited. User can change name of the configuration and cancel or save changes.
        /// each submenu provides its own delete and clone action.
        /// </summary>
        ConfigurationCompleted,
    }
}
