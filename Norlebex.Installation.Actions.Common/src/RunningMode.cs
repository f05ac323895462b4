namespace Norlebex.Installation.Actions.Common
{
    /// <summary>
    /// Describes the mode of a custom action. 
    /// </summary>
    public enum RunningMode
    {
        /// <summary>
        /// The custom action executes within the installer GUI thread and can display messages. 
        /// </summary>
        Immediate,

        /// <summary>
        /// The custom action executes within a separate installer thread, and cannot display messages. 
        /// The custom action does not have access to session variables like normal custom actions can use. 
        /// Instead, any session variables that the custom action requires must be explicitly passed to the 
        /// custom action in the "CustomActionData" property.
        /// </summary>
        Deferred,
    }
}
