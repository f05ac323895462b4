/*
 * Prints a session report through a command that takes the report data.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
	using Norlebex.Core.Presentation.Commands;

	public interface IPrintReportService
	{
		ICommand<IPrintReportData> PrintSessionReportCommand { get; }
	}
}
