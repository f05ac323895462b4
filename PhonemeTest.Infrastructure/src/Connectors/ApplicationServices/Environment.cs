/*
 * Presents application paths and identity to the application layer by reading them from two
 * sources. Product data supplies the name, version and installation variant; infrastructure data
 * supplies directories and file names. Nothing is cached, and the only work beyond forwarding is a
 * version-to-string conversion and one comparison. Each property therefore reflects its source at
 * the time of the call.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.ApplicationServices
{
    public class Environment : IEnvironment
    {
        private readonly IProductEnvironment _productEnvironment;
        private readonly IInfrastructureEnvironment _infrastructureEnvironment;

        public Environment(IProductEnvironment productEnvironment, IInfrastructureEnvironment infrastructureEnvironment)
        {
            // Both dependencies are required. Guard hands back the checked argument, so a null is
            // caught at construction rather than on the first property read.
            _productEnvironment = Guard.ArgumentNotNull(productEnvironment, "productEnvironment");
            _infrastructureEnvironment = Guard.ArgumentNotNull(infrastructureEnvironment, "infrastructureEnvironment");
        }

        public string AppName
        {
            get { return _productEnvironment.ApplicationName; }
        }

	    public string AppVersion
	    {
		    get { return _productEnvironment.ApplicationVersion.ToString(); }
	    }

        public string AppInstallationPath
        {
            get
            {
                return _infrastructureEnvironment.BaseDirectory;
            }
        }

        public string ExportFolder
        {
            get
            {
                return _infrastructureEnvironment.GetExportDirectory();
            }
        }

        public string ConfigFolder
        {
            get
            {
                return _infrastructureEnvironment.GetConfigDirectory();
            }
        }

        public string DataFolder
        {
            get
            {
                // DataFolder and DatabasesDirectory are the same location under different names.
                return _infrastructureEnvironment.DatabasesDirectory;
            }
        }

        public string TestConfigFileName
        {
            get
            {
                return _infrastructureEnvironment.GetTestConfigFileName();
            }
        }

        public string PatientsDataFileName
        {
            get
            {
                return _infrastructureEnvironment.GetPatientsDataFileName();
            }
        }
        public string SoundFilesDirectory
        {
            get
            {
                return _infrastructureEnvironment.GetSoundFilesDirectory();
            }
        }

        public string AnalyticsDataFolder
        {
            get
            {
                return _infrastructureEnvironment.GetAnalyticsDataFolder();
            }
        }

        public bool IsInternalInstallation
        {
            get
            {
                // True only for the Internal variant; every other variant gives false.
                return _productEnvironment.AppInstVariant == AppInstVariant.Internal;
            }
        }

		public string LoggingFolder
		{
			get
			{
				return _infrastructureEnvironment.GetLogDirectory();
			}
		}

		public string SettingsFolder
		{
			get
			{
				// SettingsFolder and ConfigFolder come from different calls on the environment, so
				// they need not be the same directory.
				return _infrastructureEnvironment.GetApplicationSettingsDirectory();
			}
		}
    }
}
