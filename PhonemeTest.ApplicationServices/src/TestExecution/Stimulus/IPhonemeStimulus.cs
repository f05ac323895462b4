/*
 * A stimulus tagged with a phoneme type.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus {
	public interface IPhonemeStimulus : IStimulus
	{
		PhonemeType PhonemeType { get; }
	}
}
