/*
 * Records one detection answer, fixed at construction: whether the stimulus was detected and
 * whether it was a replay.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
	public class DetectionUserReactionResult
	{
		public DetectionUserReactionResult(bool isDetected, bool isReplay)
		{
			this.IsDetected = isDetected;
			this.IsReplay = isReplay;
		}

		public bool IsDetected { get; private set; }

		public bool IsReplay { get; private set; }
	}
}
