/*
 * Declares the four localization ids of the USB driver action, each pairing a key with English
 * default text. ActionTable translates these ids, and InstallUsbDriversAction shows them as status
 * lines and a warning box.
 */
using Norlebex.Chinook.Installation.Common.Localization;

namespace Norlebex.Chinook.Installation.Drivers.CustomActions.InstallUsbDrivers
{
    public static class LocalizationIds
    {
        public static readonly LocalizationId StartingInstallation = new LocalizationId("InstallUsbDrivers.StartingInstallation", "Setting up USB drivers...");
        public static readonly LocalizationId InstallationSuccessful = new LocalizationId("InstallUsbDrivers.InstallationSuccessful", "USB driver setup successful");
        public static readonly LocalizationId InstallationFailed = new LocalizationId("InstallUsbDrivers.InstallationFailed", "USB driver setup failed");
        /// <summary>
        /// The \n splits the text over two lines. Its key extends the InstallationFailed key with
        /// .MessageBox.
        /// </summary>
        public static readonly LocalizationId InstallationFailedMessageBox = new LocalizationId("InstallUsbDrivers.InstallationFailed.MessageBox", "The USB driver installation procedure was not successful.\nThe installation continues.");
    }
}
