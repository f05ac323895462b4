/*
 * Holds the id and default English text of the dialog shown when the data subdirectory cannot be
 * determined.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Application.GetUniqueInstallSubDirectory
{
    public class LocalizationIds
    {
        /// <summary>
        /// The text carries a {0} placeholder, and the action passes its Manufacturer value along
        /// with this id when showing it.
        /// </summary>
        public static readonly LocalizationId MessageGetUniqueInstallSubDirectoryActionFailed = new LocalizationId(
            "GetUniqueInstallSubDirectoryAction.MessageGetUniqueInstallSubDirectoryActionFailedMessage",
            "Failed to determine the data directory of the application.\nWe are sorry but the installation has to be canceled.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
    }
}
