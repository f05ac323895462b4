/*
 * Supplies a report footer with the current page, the page count and the date, on top of the
 * language.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
	using System;

	public interface IFooterTemplateModel : ILanguageTemplateModel
	{
		int CurrentPage { get; }

		int TotalPages { get; }

		DateTime Date { get; }
	}
}
