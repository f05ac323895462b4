/*
 * Turns a tree node's depth into a left margin, so child rows are drawn indented under their
 * parent. Only the forward direction is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Internal
{
    public class LevelToIndentConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        private const double IndentSize = 19d;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws; level 2 gives a left margin of 2
            // × 19 = 38.
            return new Thickness((int)value * IndentSize, 0d, 0d, 0d);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
