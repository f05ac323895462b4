using System;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement
{
    /// <summary>
    /// Can be used for string padding, in example to display ids padded with zeroes on listings
    /// </summary>
    public class StringPaddingConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        /// <summary>
        /// Gets or sets the padding character.
        /// </summary>
        public char PaddingCharacter { get; set; }

        /// <summary>
        /// Gets or sets the padding length.
        /// </summary>
        public int PaddingLength { get; set; }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-strings, including numbers, come out as null. For example, with PaddingLength 5
            // and '0', "42" becomes "00042", and longer strings stay as they are.
            string str = value as string;
            return str != null ? str.PadLeft(PaddingLength, PaddingCharacter) : str;
        }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <exception cref="NotSupportedException">Not supported.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
