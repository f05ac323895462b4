/*
 * A stimulus tagged with a logatome type.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus {
	public interface ILogatomeStimulus : IStimulus
	{
		LogatomeType LogatomeType { get; }
	}
}
