namespace Norlebex.PhonemeTest.ApplicationServices.General
{
	using System;

	/// <summary>
	/// This interface declares the Hosting Environment
	/// </summary>
	public interface IHostingEnvironment
	{
		/// <summary>
		/// Window handle of the owner of the hosting environment.
		/// </summary>
		IntPtr Owner { get; }

		void RequestClose();

		/// <summary>
		/// The action runs only after shutdown has completed.
		/// </summary>
		void ScheduleActionForExecuteAfterShutdown(Action action);
	}
}
