/*
 * Holds the id and default English text of the warning shown when presetting the installation key
 * throws. The text tells the user that the installation continues.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Cocoon.PresetDistributorSettings
{
    class LocalizationIds
    {
        public static readonly LocalizationId PresetDistributorSettingsFailed = new LocalizationId(
            "PresetDistributorSettings.PresetDistributorSettingsFailed",
            "Preset of the installation key was not successful.\nThe installation continues.");
    }
}
