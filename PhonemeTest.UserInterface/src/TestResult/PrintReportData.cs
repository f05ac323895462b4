/*
 * Pairs a test result with the language its report should be printed in, as one settable object
 * for the print service.
 */
using System.Globalization;
using Norlebex.PhonemeTest.ApplicationServices.Reporting;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;

namespace Norlebex.PhonemeTest.UserInterface.TestResult
{
    public class PrintReportData : IPrintReportData
    {
        public ITestResultInfo TestResult { get; set; }

        public CultureInfo Language { get; set; }
    }
}
