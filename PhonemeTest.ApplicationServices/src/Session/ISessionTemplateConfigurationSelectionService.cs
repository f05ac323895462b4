namespace Norlebex.PhonemeTest.ApplicationServices.Session
{
	using Norlebex.Core.Presentation.Collections;
	using Norlebex.PhonemeTest.Domain.Configuration;

	/// <summary>
	/// Lists the available configurations and acts on the currently selected one.
	/// </summary>
	public interface ISessionTemplateConfigurationSelectionService
	{
		/// <summary>
		/// Gets all available configurations.
		/// </summary>
		ICollectionView<ISessionTemplateConfiguration> Configurations { get; }

		/// <summary>
		/// Deletes the current configuration.
		/// </summary>
		void DeleteCurrentConfiguration();

		/// <summary>
		/// Clones the current configuration and saves the new configuration to the file system.
		/// </summary>
		void CloneCurrentConfiguration();

		/// <summary>
		/// Gets whether all configurations are valid.
		/// </summary>
		/// <returns>True if all configurations are valid.</returns>
		bool AreAllConfigurationsValid();

		/// <summary>
		/// Initializes the configuration list and automatically select the current configuration.
		/// </summary>
		void RefreshConfigurations();
	}
}
