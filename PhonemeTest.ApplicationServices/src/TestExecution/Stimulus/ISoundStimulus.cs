/*
 * A stimulus tagged with a sound type.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus {
	public interface ISoundStimulus : IStimulus
	{
		SoundType SoundType { get; }
	}
}
