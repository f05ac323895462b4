// Stand-in for Norlebex.General.Audio.SoundMixerException of the in-house sound mixer library (the
// sound device).
using System;

namespace Norlebex.General.Audio
{
	public class SoundMixerException : Exception
	{
		public SoundMixerException(string message)
			: base(message)
		{
		}
	}
}
