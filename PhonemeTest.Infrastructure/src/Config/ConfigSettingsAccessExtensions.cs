/*
 * Adds convenience lookups on any setting source, turning the try-pattern into either a required
 * read that throws or an optional read that falls back to an empty string.
 */
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    public static class ConfigSettingsAccessExtensions
    {
        public static string GetSetting(this IConfigSettingsAccess configSettingsAccess, string settingKey)
        {
            string result;

            if (configSettingsAccess.TryGetSetting(settingKey, out result))
            {
                return result;
            }

            // The exception message carries the key, so a missing entry can be traced to its name.
            throw new System.ArgumentException(Format.Invariant("Setting '{0}' missing", settingKey));
        }

        public static string GetSettingOrEmptyString(this IConfigSettingsAccess configSettingsAccess, string settingKey)
        {
	        string result;

	        return configSettingsAccess.TryGetSetting(settingKey, out result) ? result : string.Empty;
        }
    }
}
