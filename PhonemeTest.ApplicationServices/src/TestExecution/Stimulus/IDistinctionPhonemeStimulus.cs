/*
 * A phoneme stimulus that also carries a distinction item type.
 */
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus {
	public interface IDistinctionPhonemeStimulus : IPhonemeStimulus
	{
		DistinctionItemType ItemType { get; }
	}
}
