namespace Norlebex.PhonemeTest.Infrastructure
{
    using System;
    using System.Linq;
    using System.IO;
    using Norlebex.PhonemeTest.Infrastructure.Config;

    public static class InfrastructureEnvironmentExtensions
    {
        /// <summary>
        /// StartUpFiles is a ';'-separated list. Empty entries, such as those from "a;;b" or a
        /// trailing ';', are dropped, and each remaining name is rooted in Config\Startup.
        /// </summary>
        public static string[] GetApplicationStartupFiles(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            var startupFilesPath = Path.Combine(infrastructureEnvironment.ConfigDirectory, "Startup");
            var startupFiles = infrastructureEnvironment.ConfigSettings.GetSetting("StartUpFiles").Split(';');
            return
                startupFiles.Where(item => item.Length > 0).Select(item => Path.Combine(startupFilesPath, item)).ToArray();
        }

        /// <summary>
        /// the directory to write log files to. it's a subfolder of the ApplicationData directory.
        /// typically COMMONAPPDATA\..\Apps\YourApp\Log 
        /// </summary>
        public static string GetLogDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, "Log");
        }

        /// <summary>
        /// the directory for the general application settings file. it's a subfolder of the ApplicationData directory.
        /// typically COMMONAPPDATA\..\Apps\YourApp\Settings 
        /// </summary>
        public static string GetApplicationSettingsDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, "Settings");
        }

        /// <summary>
        /// the zip file used by the embedded-ri-feature
        /// </summary>
        public static string GetRemoteInterfaceClientArchive(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BaseDirectory, "ClientScreen.zip");
        }

        /// <summary>
        /// Empty entries are removed here too, so an empty setting yields an empty array.
        /// </summary>
        public static string[] GetLocalizationAssemblyNames(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return infrastructureEnvironment.ConfigSettings.GetSetting("LocalizationResourceAssemblies").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The file name comes from configuration and is resolved under Config\Logging of the base
        /// install.
        /// </summary>
        public static string GetLogConfigFileName(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            var logConfigFileFolder = Path.Combine(infrastructureEnvironment.ConfigDirectory, "Logging");
            var logConfigFile = infrastructureEnvironment.ConfigSettings.GetSetting("LogConfigFile");
            return Path.Combine(logConfigFileFolder, logConfigFile);
        }

        /// <summary>
        /// Throws if the configured string is not a valid version, such as "1.2.3".
        /// </summary>
        public static Version GetApplicationVersion(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return new Version(infrastructureEnvironment.ConfigSettings.GetSetting("ApplicationVersion"));
        }

        public static string GetApplicationName(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return infrastructureEnvironment.ConfigSettings.GetSetting("ApplicationName");
        }

        /// <summary>
        /// Returns an empty string instead of failing when the setting is absent.
        /// </summary>
        public static string GetInstallationApplicationLanguage(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return infrastructureEnvironment.ConfigSettings.GetSettingOrEmptyString("ApplicationLanguage");
        }

        public static string GetSupportedApplicationLanguageCodes(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return infrastructureEnvironment.ConfigSettings.GetSettingOrEmptyString("SupportedApplicationLanguages");
        }
        
        /// <summary>
        /// the directory to export the test results to. it's a subfolder of the ApplicationData directory.
        /// typically COMMONAPPDATA\..\Apps\YourApp\Export 
        /// </summary>
        public static string GetExportDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, "Export");
        }

        public static string GetHelpDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BaseDirectory, "Help");
        }

        public static string GetSoundFilesDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BaseDirectory, "Soundfiles");
        }

        /// <summary>
        /// This Config folder lives under the brand data directory. It is separate from
        /// ConfigDirectory in the install folder.
        /// </summary>
        public static string GetConfigDirectory(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, "Config");
        }

        public static string GetAnalyticsDataFolder(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return Path.Combine(infrastructureEnvironment.BrandApplicationDataDirectory, "Analytics");
        }

        /// <summary>
        /// The file names returned here are fixed. Callers combine them with a directory
        /// themselves.
        /// </summary>
        public static string GetTestConfigFileName(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return "TestConfiguration.config";
        }

        public static string GetPatientsDataFileName(this IInfrastructureEnvironment infrastructureEnvironment)
        {
            return "Patients.sdf";
        }
    }
}
