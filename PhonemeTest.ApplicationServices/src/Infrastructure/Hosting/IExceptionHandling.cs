namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting
{
	using System;
	using System.Windows.Threading;

	/// <summary>
	/// Handles the exceptions that no one else caught.
	/// </summary>
	public interface IExceptionHandling
	{
		void ProcessUnhandledUIThreadException(object sender, DispatcherUnhandledExceptionEventArgs args);

		void ProcessUnhandledThreadException(object sender, UnhandledExceptionEventArgs args);
	}
}
