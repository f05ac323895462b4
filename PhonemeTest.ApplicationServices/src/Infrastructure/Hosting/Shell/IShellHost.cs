namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting.Shell
{
	using System;

	/// <summary>
	/// The window that hosts the shell.
	/// </summary>
	public interface IShellHost
	{
		IntPtr Owner { get; }

		void RequestClose();
	}
}
