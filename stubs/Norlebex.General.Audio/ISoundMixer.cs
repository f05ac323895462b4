// Stand-in for Norlebex.General.Audio.ISoundMixer of the in-house sound mixer library (the sound
// device): the members the application services call.
using System;
using System.Collections.Generic;

namespace Norlebex.General.Audio
{
	public interface ISoundMixer : IDisposable
	{
		bool IsSoundMixerAvailable { get; }

		ICollection<Device> OutputAudioDevices { get; }

		Device GetSelectedOuputAudioDevice();

		void SetOuputAudioDevice(string deviceId);

		double GetMasterVolumeFromSelectedOutputAudioDevice();

		double GetApplicationVolumeFromSelectedOutputAudioDevice();

		bool GetMasterMuteFromSelectedOuputAudioDevice();

		bool GetApplicationMuteFromSelectedOutputAudioDevice();

		void SetMasterVolumeOfSelectedOutputAudioDevice(double volume);

		void SetApplicationVolumeOfSelectedOutputAudioDevice(double volume);

		void SetMasterMuteOfSelctedOutputAudioDevice(bool mute);

		void SetApplicationMuteOfSelectedOutputAudioDevice(bool mute);

		/// <summary>
		/// Plays the wav file; the attenuation is in 1/100 dB (-10000..0).
		/// </summary>
		void PlaySound(string wavFile, int attenuation, bool repeat);

		void StopSound();

		event EventHandler PlayFinished;

		event EventHandler SoundMixerDataChanged;
	}
}
