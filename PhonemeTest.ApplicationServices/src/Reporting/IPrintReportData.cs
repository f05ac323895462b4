namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
	using System.Globalization;

	using Norlebex.PhonemeTest.ApplicationServices.TestExecution;

	/// <summary>
	/// Input for printing a session report.
	/// </summary>
	public interface IPrintReportData
	{
		/// <summary>
		/// Gets and sets the test session result.
		/// </summary>
		ITestResultInfo TestResult { get; set; }

		/// <summary>
		/// Gets and sets the language in which to print the report.
		/// </summary>
		CultureInfo Language { get; set; }
	}
}
