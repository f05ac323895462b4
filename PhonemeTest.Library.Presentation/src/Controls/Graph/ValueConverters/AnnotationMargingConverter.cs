/*
 * Produces a Margin from two bound doubles, one-way only: ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.ValueConverters
{
    /// <summary>
    /// Takes a Left and a Top position as input
    /// and returns an according Margin 
    /// </summary>
    public class AnnotationMargingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values beyond the first two are ignored.
            if (values.Length < 2)
            {
                throw new ArgumentException("Left and Top position is needed!");
            }

            // Unresolved bindings, for example DependencyProperty.UnsetValue, fail this check, and
            // null is returned. For example, 40.0 and 12.0 give Thickness(40, 12, 0, 0).
            if (values[0] is double && values[1] is double)
            {
                return new Thickness((double)values[0], (double)values[1], 0, 0);
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
