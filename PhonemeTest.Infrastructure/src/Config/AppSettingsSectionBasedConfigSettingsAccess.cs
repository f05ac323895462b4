/*
 * Answers setting lookups from an AppSettingsSection loaded out of one configuration file.
 * LoadFromFile is the only way to build an instance, because the constructor is private.
 */
using System.Configuration;
using Norlebex.Core.Configuration;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    public sealed class AppSettingsSectionBasedConfigSettingsAccess : IConfigSettingsAccess
    {
        private readonly AppSettingsSection _appSettingsSection;
        private AppSettingsSectionBasedConfigSettingsAccess(AppSettingsSection appSettingsSection)
        {
            _appSettingsSection = appSettingsSection;
        }

        public static AppSettingsSectionBasedConfigSettingsAccess LoadFromFile(string fileName)
        {
            var appSettingsSection = ConfigManager.GetAppSettingsSection(fileName);
            return new AppSettingsSectionBasedConfigSettingsAccess(appSettingsSection);
        }

        public bool TryGetSetting(string settingKey, out string settingValue)
        {
            // The Settings collection returns null for a key it does not hold, and that is what
            // tells a missing key apart from one stored with an empty value. An empty stored value
            // still yields true with an empty string.
            var keyValueConfigurationElement = _appSettingsSection.Settings[settingKey];

            if (keyValueConfigurationElement != null)
            {
                settingValue = keyValueConfigurationElement.Value;
                return true;
            }
            settingValue = null;
            return false;
        }
    }
}
