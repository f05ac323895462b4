/*
 * Feeds the report body template with the patient's personal data, the test conditions and the
 * test result info. It also gives a layout width and two flags that say whether a confusion matrix
 * section and a distinction section are present.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
	using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
	using Norlebex.PhonemeTest.Domain;
	using Norlebex.PhonemeTest.Domain.Execution;
	using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
	using Norlebex.PhonemeTest.Domain.Session;

	public interface ITestResultTemplateModel : ILanguageTemplateModel
	{
		IPersonalData PatientPersonalData { get; }

		ITestConditions TestConditions { get; }

		ITestResultInfo TestResultInfo { get; }

		double Width { get; }

		bool HasConfusionMatrix { get; }

		bool HasDistinction { get; }
	}
}
