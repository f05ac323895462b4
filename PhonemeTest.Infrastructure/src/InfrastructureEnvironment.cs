/*
 * Reads the installation-time configuration and derives the application's directory layout from
 * it. The parameterless Load locates the folder of this assembly. The internal Load reads the
 * installation and version XML files and a default appSettings file from that folder's config
 * subfolder, and combines all three into ConfigSettings. The installation file alone becomes
 * AppSettings, and its last write time is recorded. The constructor expands the brand data path
 * from the ApplicationDataPath setting and chooses the database folder. Every property is set once
 * in the constructor.
 */
namespace Norlebex.PhonemeTest.Infrastructure
{
    using System;
    using System.IO;
    using Norlebex.Core;
    using Norlebex.PhonemeTest.Infrastructure.Config;

    public sealed class InfrastructureEnvironment : IInfrastructureEnvironment
    {
        /// <summary>
        /// All four references must be non-null; ConfigSettings must supply ApplicationDataPath,
        /// which is read before any property depending on it is set.
        /// </summary>
        private InfrastructureEnvironment(
            string baseDirectory,
            string configDirectory,
            IConfigSettingsAccess appSettings,
            IConfigSettingsAccess configSettings,
            DateTime lastAppSettingsSaveTime)
        {
            BaseDirectory = Guard.ArgumentNotNull(baseDirectory, "baseDirectory");
            ConfigDirectory = Guard.ArgumentNotNull(configDirectory, "configDirectory");
            ConfigSettings = Guard.ArgumentNotNull(configSettings, "configSettings");
            AppSettings = Guard.ArgumentNotNull(appSettings, "appSettings");

            // If the base directory of the brand is to be referenced by a path relative to the common application data directory we use BaseDirectory as root
            // e.g.: COMMONAPPDATA\..\Apps\Phoneme
            var relativeBaseDirectory = configSettings.GetSetting(ConfigSettingNames.ApplicationDataPath);
            string commonApplicationDataDirectory =
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Example: "%COMMONAPPDATA%\..\Apps\Phoneme" becomes the machine's common application
            // data folder followed by "\..\Apps\Phoneme"; the ".." is not collapsed here.
            BrandApplicationDataDirectory = relativeBaseDirectory.Replace("%COMMONAPPDATA%", commonApplicationDataDirectory);

            // The strings are compared by value, so a changed string means the placeholder was
            // present. A setting without the placeholder, e.g. "D:\Data", puts databases under
            // "D:\Data" itself.
            var dataDirectory = BrandApplicationDataDirectory != relativeBaseDirectory
                ? BaseDirectory
                : BrandApplicationDataDirectory;

            DatabasesDirectory = Path.Combine(dataDirectory, Constants.DatabaseDirectory);

            LastAppSettingsSaveTime = lastAppSettingsSaveTime;
        }

        internal static InfrastructureEnvironment Load(
            string baseDirectory,
            string configFolderPath,
            string installationConfigFileName,
            string versionConfigFileName,
            string defaultConfigFileName)
        {
            var installationConfigFile = Path.Combine(configFolderPath, installationConfigFileName);
            // File.GetLastWriteTime does not throw for a missing file; it returns a fixed early
            // date instead. CultureInfoManager compares this time with the app settings'
            // modification date.
            var lastAppSettingsSaveTime = File.GetLastWriteTime(installationConfigFile);
            var installationSettings = XmlElementBasedConfigSettingsAccess.LoadFromFile(
                installationConfigFile,
                Constants.ConfigFileSettingsElement);
            var versionSettings =
                XmlElementBasedConfigSettingsAccess.LoadFromFile(
                    Path.Combine(configFolderPath, versionConfigFileName),
                    Constants.ConfigFileSettingsElement);
            var defaultSettings = AppSettingsSectionBasedConfigSettingsAccess.LoadFromFile(Path.Combine(configFolderPath, defaultConfigFileName));
            // The sources are passed in the order version, installation, default. This combined
            // view becomes ConfigSettings, while AppSettings receives only the installation file.
            var combinedSettings = new CombinedConfigSettingsAccess(versionSettings, installationSettings, defaultSettings);
            return new InfrastructureEnvironment(
                baseDirectory,
                configFolderPath,
                installationSettings,
                combinedSettings,
                lastAppSettingsSaveTime);
        }

        /// <summary>
        /// The base directory is the folder of this assembly's CodeBase URI, converted to a local
        /// path; the config folder is its Constants.ConfigDirectory subfolder.
        /// </summary>
        public static InfrastructureEnvironment Load()
        {
            var baseDirectory = Path.GetDirectoryName(new Uri(typeof(InfrastructureEnvironment).Assembly.CodeBase).LocalPath);
            // Path.GetDirectoryName returns null when the path is a root, leaving no folder to
            // build on.
            if (baseDirectory == null)
            {
                throw new InvalidOperationException("Assembly seems not to be located in any valid path");
            }

            var configFolderPath = Path.Combine(baseDirectory, Constants.ConfigDirectory);

            return Load(
                baseDirectory,
                configFolderPath,
                Constants.InstallationConfigFileName,
                Constants.VersionConfigFileName,
                Constants.DefaultConfigFileName);
        }

        public string BaseDirectory { get; private set; }

        public string ConfigDirectory { get; private set; }

        public string DatabasesDirectory { get; private set; }

        /// <summary>
        /// the root directory of all brand specific runtime data:
        /// e.g.: COMMONAPPDATA\..\Apps\YourApp\
        ///          -> Config
        ///          -> Data
        ///          -> Export
        ///          -> Log
        /// </summary>
        public string BrandApplicationDataDirectory { get; private set; }

        public IConfigSettingsAccess AppSettings { get; private set; }

        public IConfigSettingsAccess ConfigSettings { get; private set; }

        /// <summary>
        /// The local last write time of the installation config file, taken before that file is
        /// parsed.
        /// </summary>
        public DateTime LastAppSettingsSaveTime { get; private set; }
    }
}
