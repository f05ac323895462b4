/*
 * Supplies a report header with the patient, on top of the report language.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
	using Norlebex.PhonemeTest.Domain;
	using Norlebex.PhonemeTest.Domain.Session;

	public interface IHeaderTemplateModel : ILanguageTemplateModel
	{
		IPatient Patient { get; }
	}
}
