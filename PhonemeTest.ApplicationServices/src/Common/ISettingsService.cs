namespace Norlebex.PhonemeTest.ApplicationServices.Common
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Defines the interface of a settings service.
	/// </summary>
	public interface ISettingsService<out TSettings>
		where TSettings : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets the settings
		/// </summary>
		TSettings Settings
		{
			// The settings object raises PropertyChanged for individual values; SettingsUpdated
			// signals a wider update.
			get;
		}

		/// <summary>
		/// Occurs when the settings changed
		/// </summary>
		event EventHandler SettingsUpdated;
	}
}
