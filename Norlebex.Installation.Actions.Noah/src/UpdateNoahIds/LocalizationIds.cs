/*
 * Holds the localized texts for the action that runs UpdNoah.exe to add a ManufacturerID to Noah.
 * There are three status texts and two dialog texts. Both dialog texts take {0} and {1}, which the
 * action fills with OrgProductName and Manufacturer.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Noah.NoahActions.UpdateNoahIds
{
    /// <summary>Localization Ids of the update ManufacturerId custom action.</summary>
    public class LocalizationIds
    {
        public static readonly LocalizationId StatusUpdateNoahIdsActionWorking = new LocalizationId("UpdateNoahIdsAction.StatusUpdateNoahIdsActionWorking", "Updating Noah ManufacturerIDs ...");
        public static readonly LocalizationId StatusUpdateNoahIdsActionSuccessful = new LocalizationId("UpdateNoahIdsAction.StatusUpdateNoahIdsActionSuccessful", "NOAH ManufacturerIDs update -> Successful");
        public static readonly LocalizationId StatusUpdateNoahIdsActionFailed = new LocalizationId("UpdateNoahIdsAction.StatusUpdateNoahIdsActionFailed", "NOAH ManufacturerIDs update -> Failed");
        /// <summary>
        /// Shown when the path in FullPath does not exist. Here {0} is the product name and {1} the
        /// manufacturer, e.g. "please contact your local {1} support person".
        /// </summary>
        public static readonly LocalizationId MessageUpdateNoahIdsActionFailedFileNotFound = new LocalizationId("UpdateNoahIdsAction.MessageUpdateNoahIdsActionFailedFileNotFound", "UpdNoah.exe could not be found.\nIf the {0} does not run under Noah, please uninstall it, reboot your PC and retry the installation.\nNote: The standalone installation should not be affected by this problem.\n\nIn case the problem persists, please contact your local {1} support person.\n\nThe installation continues.");
        /// <summary>
        /// The lookup key ends in "FailedException" while the field name does not, so look
        /// translations up by the key string. The action uses this text both for a nonzero exit
        /// code and for a caught exception.
        /// </summary>
        public static readonly LocalizationId MessageUpdateNoahIdsActionFailed = new LocalizationId("UpdateNoahIdsAction.MessageUpdateNoahIdsActionFailedException", "Noah could not be updated with the ManufacturerID of this module.\nIf the {0} does not run under Noah, please uninstall it, reboot your PC and retry the installation.\nNote: The standalone installation should not be affected by this problem.\n\nIn case the problem persists, please contact your local {1} support person.\n\nThe installation continues.");
    }
}
