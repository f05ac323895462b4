/*
 * Builds the parts of a printed report. The body is a flow document made from the result model,
 * the header is sized to the page media, and the footer is a visual placed at a vertical offset.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Media;

	public interface IReportTemplateFactory
	{
		FlowDocument CreateTemplate(ITestResultTemplateModel templateModel);

		FrameworkElement CreateHeaderTemplate(IHeaderTemplateModel templateModel, Size pageMediaSize);

		Visual CreateFooterTemplate(IFooterTemplateModel templateModel, Size footerSize, double footerYOffset);
	}
}
