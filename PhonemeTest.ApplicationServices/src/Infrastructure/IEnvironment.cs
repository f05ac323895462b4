namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure
{
	/// <summary>
	/// Product names and the folders of the installation, as the infrastructure provides them.
	/// </summary>
	public interface IEnvironment
	{
		string AppName { get; }

		string AppVersion { get; }

		string ExportFolder { get; }

		string ConfigFolder { get; }

		string DataFolder { get; }

		string TestConfigFileName { get; }

		string PatientsDataFileName { get; }

		string SoundFilesDirectory { get; }

		string AnalyticsDataFolder { get; }

		bool IsInternalInstallation { get; }

		string LoggingFolder { get; }

		string SettingsFolder { get; }
	}
}
