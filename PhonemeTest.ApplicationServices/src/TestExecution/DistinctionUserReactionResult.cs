/*
 * Records one distinction answer, fixed at construction: the expected button and the chosen
 * button. The chosen button is nullable and may be absent.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
	using Norlebex.PhonemeTest.Domain;

	public class DistinctionUserReactionResult
	{
		public DistinctionUserReactionResult(DistinctionButtonType expected, DistinctionButtonType? chosen)
		{
			this.Expected = expected;
			this.Chosen = chosen;
		}

		public DistinctionButtonType Expected { get; private set; }

		public DistinctionButtonType? Chosen { get; private set; }
	}
}
