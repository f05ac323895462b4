/*
 * Takes sequence controllers through registration and declares no matching call to unregister
 * them.
 */
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
	public interface ISoundPlayerSynchronizationService
	{
		void RegisterSequenceController(ISequenceController sequenceController);
	}
}
