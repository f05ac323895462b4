using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This helper type is useful to set the default language for your converters. This is important
    /// if your converters have language-dependent behaviour, like date and currency conversions.
    /// </summary>
    public static class ConverterCultureHelper
    {
        /// <summary>
        /// This method lets you set the default GLOBAL converter language. The return value is the
        /// IetfLanguageTag of the supplied CultureInfo value.
        /// </summary>
        /// <param name="cultureInfo">A CultureInfo which contains the global default value</param>
        /// <returns>The IetfLanguageTag of the supplied culture</returns>
        public static string SetDefaultConverterLanguage(CultureInfo cultureInfo)
        {
            // A null cultureInfo throws NullReferenceException here.
            var currentLanguage = cultureInfo.IetfLanguageTag;

            // Override the default value of the Language property for all framework elements,
            // so that every element uses the given language unless it sets its own
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(currentLanguage)));

            return currentLanguage;
        }
    }
}
