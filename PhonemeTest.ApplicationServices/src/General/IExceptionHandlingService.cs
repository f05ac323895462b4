/*
 * Lets callers send an exception into the unexpected-exception handling path on demand.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.General
{
	using System;

	public interface IExceptionHandlingService
	{
		void ForceUnexpectedExceptionHandling(Exception exception);
	}
}
