using System;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement
{
    /// <summary>
    /// Converts a culture into its <see cref="Language"/>, whose names are the three-letter Windows
    /// language names, e.g. de-DE gives DEU and pt-BR gives PTB.
    /// </summary>
    public class CultureInfoToLanguageConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        /// <summary>
        /// Converts the specified culture.
        /// </summary>
        /// <param name="value">The culture.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cultureInfo = (CultureInfo)value;
            return (Language)Enum.Parse(typeof(Language), cultureInfo.ThreeLetterWindowsLanguageName, true);
        }

        /// <summary>
        /// Converts the specified value back.
        /// </summary>
        /// <exception cref="NotSupportedException">Not supported.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
