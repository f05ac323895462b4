/*
 * Holds internal names for configuration sections, directories and files used inside this
 * assembly. Being const, the values are compiled into each place in the assembly that uses them.
 * Directory names are single path segments and file names carry no directory, so callers combine
 * them with a base path.
 */
namespace Norlebex.PhonemeTest.Infrastructure
{
    internal static class Constants
    {
        internal const string LogConfigurationSectionName = "LogConfiguration";
        internal const string SettingsDirectory = "Settings";

        internal const string DatabaseDirectory = "Data";

        internal const string LogDirectory = "Log";

        /// <summary>
        /// These three are bare file names with the .config extension; the directory is chosen by
        /// the caller.
        /// </summary>
        internal const string InstallationConfigFileName = "Installation.config";
        internal const string VersionConfigFileName = "Version.config";
        internal const string DefaultConfigFileName = "Default.config";

        internal const string ConfigDirectory = "Config";

        internal const string AnalyticsFolder = "Analytics";

        internal const string LoggingFilesDirectory = "Logging";
        internal const string StartupFilesDirectory = "Startup";


        internal const string ConfigFileSettingsElement = "ApplicationConfiguration";
        internal const string ExportDirectory = "Export";
        internal const string HelpDirectory = "Help";
        internal const string SoundFilesDirectory = "Soundfiles";

        #region File names

        internal const string TestConfigFileName = "TestConfiguration.config";
        internal const string PatientsDataFileName = "Patients.sdf";
        /// <summary>
        /// An archive file name, not a directory, unlike the directory constants above.
        /// </summary>
        internal const string RemoteInterfaceClientArchive = "ClientScreen.zip";

        #endregion
    }
}
