/*
 * Collects the key strings used to look settings up in configuration sources. The string value is
 * what gets matched, not the constant's name, so LocalizationResourceAssemblyNames looks up
 * LocalizationResourceAssemblies.
 */
namespace Norlebex.PhonemeTest.Infrastructure
{
    public class ConfigSettingNames
    {
        public const string ApplicationLanguage = "ApplicationLanguage";
        public const string SupportedApplicationLanguages = "SupportedApplicationLanguages";
        public const string ApplicationName = "ApplicationName";
        public const string ApplicationVersion = "ApplicationVersion";
        public const string LogConfigFile = "LogConfigFile";
        public const string LogConfigFileSupport = "LogConfigFileSupport";
        public const string LocalizationResourceAssemblyNames = "LocalizationResourceAssemblies";
        public const string ApplicationDataPath = "ApplicationDataPath";
        public const string StartUpFiles = "StartUpFiles";
    }
}
