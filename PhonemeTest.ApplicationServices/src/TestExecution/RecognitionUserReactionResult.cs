/*
 * Records one recognition answer, fixed at construction: the expected and chosen logatomes, both
 * nullable, and whether it was a replay.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
	using Norlebex.PhonemeTest.Domain;

	public class RecognitionUserReactionResult
	{
		public RecognitionUserReactionResult(LogatomeType? expected, LogatomeType? chosen, bool isReplay)
		{
			// Only the expected value is mapped through GetBaseLogatome; a null expected value
			// stays null, and the chosen value is stored unchanged.
			this.Expected = expected.HasValue ? (LogatomeType?)expected.Value.GetBaseLogatome() : expected;
			this.Chosen = chosen;
			this.IsReplay = isReplay;
		}

		public LogatomeType? Expected { get; private set; }

		public LogatomeType? Chosen { get; private set; }

		public bool IsReplay { get; private set; }
	}
}
