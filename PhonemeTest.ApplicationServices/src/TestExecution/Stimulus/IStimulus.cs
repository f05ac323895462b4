/*
 * Base stimulus contract: an optional Int32 volume level and a presentation flag.
 */
using System;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus {
	public interface IStimulus
	{
		Int32? VolumeLevel { get; }
		Boolean IsToBePresented { get; }
	}
}
