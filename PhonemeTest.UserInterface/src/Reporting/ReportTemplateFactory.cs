/*
 * Builds printable report visuals from XAML templates compiled into the executing assembly: a
 * FlowDocument for the test result body, plus separate header and footer elements. Each loaded
 * template gets its model as DataContext and translation settings, so localized bindings resolve
 * in the model's language. Header and footer are measured, arranged and laid out at the requested
 * size before being returned, so they carry a computed layout when rendered. The footer is also
 * wrapped in a ContainerVisual shifted down by a y-offset. All templates are loaded through
 * Application.LoadComponent with a relative "assembly;component/path" URI.
 */
namespace Norlebex.PhonemeTest.UserInterface.Reporting
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;

    using Norlebex.Core;
    using Norlebex.Core.Presentation.Localization;
    using Norlebex.PhonemeTest.ApplicationServices.Reporting;

    public class ReportTemplateFactory : IReportTemplateFactory
    {
        private readonly ITranslationManager _translationManager;

        public ReportTemplateFactory(ITranslationManager translationManager)
        {
            _translationManager = translationManager;
        }

        public FlowDocument CreateTemplate(ITestResultTemplateModel templateModel)
        {
            var template = LoadReportTemplate();

            // attach template model
            template.DataContext = templateModel;

            // The body gets a single TranslationContext object attached, whereas header and footer
            // get language and provider as two separate attached properties in
            // SetTranslationProperties.
            var context = new TranslationContext(_translationManager, templateModel.Language);
            template.SetValue(TranslationContext.TranslationContextProperty, context);

            return template;
        }

        public FrameworkElement CreateHeaderTemplate(IHeaderTemplateModel templateModel, Size headerSize)
        {
            var template = LoadHeaderTemplate();
            template.DataContext = templateModel;

            SetTranslationProperties(templateModel, template);

            SetSizeProperties(headerSize, template);

            return template;
        }

        public Visual CreateFooterTemplate(IFooterTemplateModel templateModel, Size footerSize, double footerYOffset)
        {
            var visual = new ContainerVisual();

            var template = LoadFooterTemplate();
            template.DataContext = templateModel;

            SetTranslationProperties(templateModel, template);

            SetSizeProperties(footerSize, template);

            visual.Children.Add(template);
            // The matrix (1, 0, 0, 1, 0, offset) keeps scale unchanged and translates only on y;
            // with an offset of 1000 the footer's top is drawn at y = 1000 inside the container.
            visual.Transform = new MatrixTransform(1, 0, 0, 1, 0, footerYOffset); // y-offset for printing

            return visual;
        }

        private void SetTranslationProperties(ILanguageTemplateModel templateModel, FrameworkElement template)
        {
            template.SetValue(TranslationContext.LanguageProperty, templateModel.Language);
            template.SetValue(TranslationContext.TranslationProviderProperty, _translationManager);
        }

        private static void SetSizeProperties(Size size, FrameworkElement template)
        {
            // Measure must come before Arrange, because Arrange works from the desired size that
            // Measure computes; the element is arranged at the origin over the full width and
            // height given.
            template.Measure(size);
            template.Arrange(new Rect(0, 0, size.Width, size.Height));
            template.UpdateLayout();
        }

        private static FlowDocument LoadReportTemplate()
        {
            return LoadComponent<FlowDocument>(@"Reporting\TestResultTemplate.xaml");
        }

        private static FrameworkElement LoadHeaderTemplate()
        {
            return LoadComponent<FrameworkElement>(@"Reporting\HeaderTemplate.xaml");
        }

        private static FrameworkElement LoadFooterTemplate()
        {
            return LoadComponent<FrameworkElement>(@"Reporting\FooterTemplate.xaml");
        }

        private static T LoadComponent<T>(string path)
        {
            var uri = RelativeResourceUriWithinCurrentAssembly(path);
            // The cast throws an InvalidCastException if the XAML root is not of type T.
            return (T) Application.LoadComponent(uri);
        }

        private static Uri RelativeResourceUriWithinCurrentAssembly(string templateName)
        {
            // Formatting the Assembly object through {0} gives its full assembly name, so the URI
            // takes the form "<full name>;component/Reporting\HeaderTemplate.xaml".
            var path = Format.Invariant("{0};component/{1}", Assembly.GetExecutingAssembly(), templateName);
            var uri = new Uri(path, UriKind.Relative);
            return uri;
        }
    }
}
