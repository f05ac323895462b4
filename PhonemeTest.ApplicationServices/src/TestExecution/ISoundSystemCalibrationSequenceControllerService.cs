/*
 * Calibration controller: selects a sound, plays a dummy stimulus and exposes the sound that is
 * playing.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution {
	public interface ISoundSystemCalibrationSequenceControllerService : ISequenceController
	{
		void SelectStimulus(ISound sound);
		void PlayDummyStimulus();

		ISound PlayingSound { get; }
	}
}
