/*
 * Declares the ids that the process check action uses for its status lines and dialogs, each
 * pairing a dotted key with English text.
 */
namespace Norlebex.Installation.Actions.General.Application.CheckIfProcessIsRunning
{
    using Norlebex.Installation.Actions.Common.Localization;

    /// <summary>
    /// Ids for all Localization Strings 
    /// </summary>
    public class LocalizationIds
    {
        /// <summary>
        /// Keys carry the action name as a prefix, keeping them apart from other actions' ids
        /// within one resource set.
        /// </summary>
        public static readonly LocalizationId StatusStartCheckIfProcessIsRunning = new LocalizationId(
            "CheckIfProcessIsRunning.StatusStartCheckIfProcessIsRunning", 
            "Checking for running process...");

        public static readonly LocalizationId StatusCheckIfProcessIsRunningFailed = new LocalizationId(
           "CheckIfProcessIsRunning.StatusCheckIfProcessIsRunningFailed", 
           "Checking for running process failed");
        
        /// <summary>
        /// The {0} in this text and the next is filled with OrgProductName, so translations in
        /// ActionTable must keep it.
        /// </summary>
        public static readonly LocalizationId MessageCheckIfProcessIsRunningFailed = new LocalizationId(
           "CheckIfProcessIsRunning.MessageCheckIfProcessIsRunningFailed", 
           "Please make sure no instance of {0} is running, otherwise the\ninstallation might not be successful.");
        
        public static readonly LocalizationId MessageProcessIsRunning = new LocalizationId(
           "CheckIfProcessIsRunning.MessageProcessIsRunning", 
           "An instance of {0} seems to be running.\nThe installation has to be canceled.");
    }
}
