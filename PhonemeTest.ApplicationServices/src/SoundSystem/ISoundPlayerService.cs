/*
 * Plays sounds, phonemes or logatomes at a settable decibel level, repeats playback once or
 * forever, can stop it, and raises PlayFinished. The two-value Repeat enum is declared here.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem
{
	using System;

	using Norlebex.PhonemeTest.Domain;

	public interface ISoundPlayerService
	{
		void PlaySound(SoundType sound);

		void PlayPhoneme(PhonemeType phoneme);

		void PlayLogatome(LogatomeType logatome);

		void Stop();

		int DbLevel { get; set; }

		Repeat Repeat { get; set; }

		event EventHandler PlayFinished;
	}

	public enum Repeat
	{
		NoRepeat,

		Forever
	}
}
