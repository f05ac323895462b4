/*
 * Derives paths and typed values from an IInfrastructureEnvironment. Install-time resources (help,
 * sounds, remote interface archive) resolve against BaseDirectory. Startup and logging config
 * files resolve against ConfigDirectory. Runtime output (logs, settings, export, analytics,
 * config) resolves against BrandApplicationDataDirectory. Values read from settings come from
 * ConfigSettings; the two language getters use GetSettingOrEmptyString, and the others use
 * GetSetting.
 */
namespace Norlebex.PhonemeTest.Infrastructure
{
    using System;
    using System.Linq;
    using System.IO;
    using Norlebex.PhonemeTest.Infrastructure.Config;

    public static class InfrastructureEnvironmentExtensions
    {
        /// <summary>
        /// StartUpFiles is a ';'-separated list of names relative to the StartupFiles subfolder.
        /// Example: "a.xml;;b.xml;" yields two paths, ending in a.xml and b.xml, because
        /// zero-length entries are dropped. A rooted entry is returned unchanged by Path.Combine.
        /// </summary>
        public static string[] GetApplicationStartupFiles(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            var startupFilesPath = Path.Combine(infrastructureEnvironment.ConfigDirectory, Constants.StartupFilesDirectory);
            var startupFiles = infrastructureEnvironment.ConfigSettings.GetSetting(ConfigSettingNames.StartUpFiles).Split(';');
            return
                startupFiles.Where(item => item.Length > 0).Select(item => Path.Combine(startupFilesPath, item)).ToArray();
        }

        /// <summary>
        /// the directory to write log files to. it's a subfolder of the ApplicationData directory.
        /// typically COMMONAPPDATA\..\Apps\YourApp\Log 
        /// </summary>
        public static string GetLogDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, Constants.LogDirectory);
        }

        /// <summary>
        /// the directory for the general application settings file. it's a subfolder of the ApplicationData directory.
        /// typically COMMONAPPDATA\..\Apps\YourApp\Settings 
        /// </summary>
        public static string GetApplicationSettingsDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, Constants.SettingsDirectory);
        }

        /// <summary>
        /// the zip file used by the embedded-ri-feature
        /// </summary>
        public static string GetRemoteInterfaceClientArchive(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BaseDirectory, Constants.RemoteInterfaceClientArchive);
        }

        public static string[] GetLocalizationAssemblyNames(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            // Uses the same ';' syntax with empty entries removed; entries are not trimmed, so "
            // Res" keeps its leading space.
            return infrastructureEnvironment.ConfigSettings.GetSetting(ConfigSettingNames.LocalizationResourceAssemblyNames).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string GetLogConfigFileName(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            // Here ConfigDirectory is the installation config folder, not the brand-data folder
            // returned by GetConfigDirectory.
            var logConfigFileFolder = Path.Combine(infrastructureEnvironment.ConfigDirectory, Constants.LoggingFilesDirectory);
            var logConfigFile = infrastructureEnvironment.ConfigSettings.GetSetting(ConfigSettingNames.LogConfigFile);
            return Path.Combine(logConfigFileFolder, logConfigFile);
        }

        public static Version GetApplicationVersion(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            // The Version constructor throws unless the setting holds two to four numeric
            // components, e.g. "3.1.0".
            return new Version(infrastructureEnvironment.ConfigSettings.GetSetting(ConfigSettingNames.ApplicationVersion));
        }

        public static string GetApplicationName(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return infrastructureEnvironment.ConfigSettings.GetSetting(ConfigSettingNames.ApplicationName);
        }

        public static string GetInstallationApplicationLanguage(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            // Returns an empty string rather than failing when the setting is absent.
            return infrastructureEnvironment.ConfigSettings.GetSettingOrEmptyString(ConfigSettingNames.ApplicationLanguage);
        }

        public static string GetSupportedApplicationLanguageCodes(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            // A ';'-separated list of culture names, which CultureInfoManager splits and filters.
            return infrastructureEnvironment.ConfigSettings.GetSettingOrEmptyString(ConfigSettingNames.SupportedApplicationLanguages);
        }
        
        /// <summary>
        /// the directory to export the test results to. it's a subfolder of the ApplicationData directory.
        /// typically COMMONAPPDATA\..\Apps\YourApp\Export 
        /// </summary>
        public static string GetExportDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, Constants.ExportDirectory);
        }

        public static string GetHelpDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BaseDirectory, Constants.HelpDirectory);
        }

        public static string GetSoundFilesDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BaseDirectory, Constants.SoundFilesDirectory);
        }

        /// <summary>
        /// Returns the Config subfolder of the brand data directory, a different folder from the
        /// ConfigDirectory property.
        /// </summary>
        public static string GetConfigDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, Constants.ConfigDirectory);
        }

        public static string GetAnalyticsDataFolder(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, Constants.AnalyticsFolder);
        }

        /// <summary>
        /// Returns a bare file name with no directory; callers must combine it with a folder
        /// themselves.
        /// </summary>
        public static string GetTestConfigFileName(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Constants.TestConfigFileName;
        }

        /// <summary>
        /// Also returns a bare file name with no directory.
        /// </summary>
        public static string GetPatientsDataFileName(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Constants.PatientsDataFileName;
        }
    }
}
