/*
 * Reads the action's settings from the installer session's custom action data. The installation
 * directory is mandatory. The config subdirectory, config file name and config section name each
 * have a fallback value. The properties stay null until ReadParameters succeeds.
 * ConfigFileFullPath is recombined from the directory, subdirectory and file name on every read.
 */
using System;
using Norlebex.Chinook.Installation.Common;
using Norlebex.Chinook.Installation.Common.CustomActions;

namespace Norlebex.Chinook.Installation.Drivers.CustomActions.InstallUsbDrivers
{
    internal class InstallUsbDriversActionParameters : IInstallUsbDriversActionParameters
    {
        #region Constants

        /// <summary>
        /// Keys into the custom action data. Each *Fallback constant is passed as the default for
        /// its key.
        /// </summary>
        internal const string InstallationDirectoryKey = "InstallDir";

        internal const string ConfigDirectoryKey = "ConfigSubDir";
        internal const string ConfigDirectoryFallback = "Config";

        internal const string ConfigFileKey = "ConfigFile";
        internal const string ConfigFileFallback = "Drivers.config";

        internal const string ConfigSectionNameKey = "ConfigSection";
        internal const string ConfigSectionNameFallback = "drivers";

        #endregion

        #region Members

        private readonly ISession _session;

        #endregion

        #region Properties

        public string InstallationDirectory
        {
            get; 
            private set;
        }

        public string ConfigDirectory
        {
            get; 
            private set;
        }

        public string ConfigFile
        {
            get; 
            private set;
        }

        public string ConfigFileFullPath
        {
            // With the fallbacks and an installation directory of C:\App, this gives
            // C:\App\Config\Drivers.config. Path.Combine throws while InstallationDirectory is
            // still null. A rooted ConfigDirectory or ConfigFile replaces the parts before it.
            get { return System.IO.Path.Combine(System.IO.Path.Combine(InstallationDirectory, ConfigDirectory), ConfigFile); }
        }

        public string ConfigSectionName
        {
            get; 
            private set;
        }

        #endregion

        #region Constructor

        public InstallUsbDriversActionParameters(ISession session)
        {
            // ArgumentNotNull hands back its argument, so the null check and the assignment happen
            // together.
            _session = session.ArgumentNotNull("session");
        }

        #endregion

        #region Methods

        public bool ReadParameters()
        {
            string installationDirectory;
            // An empty value is treated like a missing key: the error is logged and false is
            // returned, leaving every property unset.
            if (!_session.TryGetCustomActionData(InstallationDirectoryKey, out installationDirectory) || String.IsNullOrEmpty(installationDirectory))
            {
                _session.ErrorFormat("Installation directory not specified. Key: {0}", InstallationDirectoryKey);
                return false;
            }

            InstallationDirectory = installationDirectory;
            // Only the installation directory is validated. The other three take whatever the
            // session returns for their key or fallback.
            ConfigDirectory = _session.GetCustomActionData(ConfigDirectoryKey, ConfigDirectoryFallback);
            ConfigFile = _session.GetCustomActionData(ConfigFileKey, ConfigFileFallback);
            ConfigSectionName = _session.GetCustomActionData(ConfigSectionNameKey, ConfigSectionNameFallback);

            _session.DebugFormat("Installation directory: {0}", InstallationDirectory);
            _session.DebugFormat("Config directory: {0}", ConfigDirectory);
            _session.DebugFormat("Config file: {0}", ConfigFile);
            _session.DebugFormat("Config section: {0}", ConfigSectionName);
            return true;
        }
        #endregion
    }
}
