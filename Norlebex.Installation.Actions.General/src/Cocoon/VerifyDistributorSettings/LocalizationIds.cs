/*
 * Holds the ids and default English texts for verifying the installation key: a wrong key, in one
 * version for each kind of UI, and a failed verification.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Cocoon.VerifyDistributorSettings
{
    class LocalizationIds
    {
        /// <summary>
        /// This text asks the user to enter another key, while the NonFullUi text below says that
        /// the installation will be canceled.
        /// </summary>
        public static readonly LocalizationId VerifyDistributorSettingsWrongKey = new LocalizationId(
            "VerifyDistributorSettings.VerifyDistributorSettingsWrongKey",
            "The installation key is not valid.\nPlease enter a valid one.");

        public static readonly LocalizationId VerifyDistributorSettingsWrongKeyNonFullUi = new LocalizationId(
            "VerifyDistributorSettings.VerifyDistributorSettingsWrongKeyNonFullUi",
            "The current installation key is not valid. \nThe installation will be canceled.");

        /// <summary>
        /// Tells the user that the installation continues with the default settings.
        /// </summary>
        public static readonly LocalizationId VerifyDistributorSettingsFailed = new LocalizationId(
            "VerifyDistributorSettings.VerifyDistributorSettingsFailed",
            "The verification of the installation key was not successful.\nThe installation continues with the default settings.");
    }
}
