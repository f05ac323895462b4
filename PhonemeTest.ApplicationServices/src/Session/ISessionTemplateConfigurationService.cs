namespace Norlebex.PhonemeTest.ApplicationServices.Session
{
	using System;

	using Norlebex.PhonemeTest.Domain.Configuration;

	/// <summary>
	/// This service provides functions on the current created configuration set.
	/// </summary>
	public interface ISessionTemplateConfigurationService
	{
		/// <summary>
		/// Gets or sets the current configuration set.
		/// </summary>
		ISessionTemplateConfigurationSet CurrentConfigurationSet { get; }

		/// <summary>
		/// This is raised whenever the current configuration set changes.
		/// </summary>
		event EventHandler CurrentConfigurationSetChanged;

		/// <summary>
		/// Replaces the current configuration set and raises CurrentConfigurationSetChanged.
		/// </summary>
		void SetCurrentConfigurationSet(ISessionTemplateConfigurationSet session);

		/// <summary>
		/// Saves the current set to the given full file name.
		/// </summary>
		void SaveCurrentConfigurationSet(string saveConfigurationFullName);

		/// <summary>
		/// Closes the current configuration set.
		/// </summary>
		void CloseCurrentConfigurationSet();

		/// <summary>
		/// Loads a configuration set; the overload below takes an explicit file name.
		/// </summary>
		void LoadConfigurationSet();

		/// <summary>
		/// Loads a new configuration set from the specified file and sets it as current configuration set.
		/// </summary>
		/// <param name="loadConfigurationFullName">The location of the configuration set to load.</param>
		/// <returns>true if the configuration set was successfully loaded, otherwise false.</returns>
		bool LoadConfigurationSet(string loadConfigurationFullName);
	}
}
