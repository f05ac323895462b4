/*
 * Gives each report template model the culture in which its text is rendered.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
	using System.Globalization;

	using Norlebex.PhonemeTest.Domain;

	public interface ILanguageTemplateModel
	{
		CultureInfo Language { get; }
	}
}
