/*
 * Reports whether the application's close procedure is currently in progress.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.General
{
	public interface IApplicationExitInfo
	{
		bool IsCloseProcedureRunning { get; }
	}
}
