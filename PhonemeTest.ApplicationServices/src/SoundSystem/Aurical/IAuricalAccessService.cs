/*
 * Connects, releases and shuts down access to the Aurical device, with flags for single
 * initialisation, disconnect and logout, and reports errors.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
	public interface IAuricalAccessService
	{
		void AcConnect(bool doSingleInitialisation);

		void AcRelease(bool doDisconnect);

		void AcShutdown(bool doLogout);

		void AcError();
	}
}
