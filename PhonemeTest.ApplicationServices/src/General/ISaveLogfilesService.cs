/*
 * Exposes a bindable command that saves the log files to the desktop.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.General
{
	using System.Windows.Input;

	public interface ISaveLogfilesService
	{
		ICommand SaveLogfilesToDesktopCommand { get; }
	}
}
