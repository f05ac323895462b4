namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Input;

	using Norlebex.PhonemeTest.ApplicationServices.Common;
	using Norlebex.PhonemeTest.Domain.SoundSystem;

	/// <summary>
	/// This service provides the communication with the Audio Mixer.
	/// </summary>
	public interface ISoundMixerService : ISettingsService<ISoundMixerSettings>, IDeferredInitializedService
	{
		/// <summary>
		/// Command form of the mixer initialization.
		/// </summary>
		ICommand InitializeCommand { get; }

		/// <summary>
		/// This is used to initialize the Audio Mixer in case it was not initialized before.
		/// </summary>
		void TryToInitializeExplicit();

		/// <summary>
		/// (Re-)Initializes the Audio Mixer and stores the actual settings of the Audio Mixer.
		/// </summary>
		void BackupCurrentSettings();

		/// <summary>
		/// (Re-)Initializes the Audio Mixer and applies settings to configure the Audio Mixer for test execution.
		/// </summary>
		void ApplySettings();

		/// <summary>
		/// (Re-)Initializes the Audio Mixer and restores the previously stored old settings.
		/// </summary>
		void RestoreSettings();

		/// <summary>
		/// Plays the specified sound with the passed attenuation.
		/// </summary>
		/// <param name="fileName">The name of the sound which should be played.</param>
		/// <param name="attenuation">The sound attenuation.</param>
		/// <param name="repeatSound">True if the sound should be repeated until the next PlaySound call.</param>
		void PlaySound(string fileName, int attenuation, bool repeatSound);

		/// <summary>
		/// Stops the current playback.
		/// </summary>
		void StopSound();

		/// <summary>
		/// Raised when playback of a sound has finished.
		/// </summary>
		event EventHandler PlayFinished;

        /// <summary>
        /// Raised when the mixer could not be initialized.
        /// </summary>
        event EventHandler InitializationFailed;

		/// <summary>
		/// Names of the available output devices; one of them is passed to SelectAudioDevice.
		/// </summary>
		IList<string> GetOutputAudioDevicesNames();

		/// <summary>
		/// Name of the output device currently selected.
		/// </summary>
		string GetSelectedOutputAudioDeviceName();

		/// <summary>
		/// Selects an output device by its name.
		/// </summary>
		void SelectAudioDevice(string deviceName);
    }
}
