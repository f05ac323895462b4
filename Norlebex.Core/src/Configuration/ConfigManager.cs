using System.Configuration;

namespace Norlebex.Core.Configuration
{
	/// <summary>Reads sections of a configuration file that is not the application's own.</summary>
	public static class ConfigManager
	{
		/// <summary>Returns the section of the given name, or null when the file does not declare it.</summary>
		public static T GetSection<T>(string file, string sectionName)
			where T : ConfigurationSection
		{
			return (T)OpenConfiguration(file).GetSection(sectionName);
		}

		public static AppSettingsSection GetAppSettingsSection(string file)
		{
			return OpenConfiguration(file).AppSettings;
		}

		private static System.Configuration.Configuration OpenConfiguration(string file)
		{
			var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = Guard.ArgumentNotNullOrEmpty(file, "file") };
			return ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
		}
	}
}
