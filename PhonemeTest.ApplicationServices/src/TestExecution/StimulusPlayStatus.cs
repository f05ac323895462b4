/*
 * Two play states, Started = 0 and Stopped = 1 by default enum numbering.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
	public enum StimulusPlayStatus
	{
		Started,
		Stopped
	}
}
