namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting
{
	using System;

	/// <summary>
	/// The entry point that started the application.
	/// </summary>
	public interface IEntryPointControl
	{
		void ScheduleActionForExecuteAfterShutdown(Action action);
	}
}
