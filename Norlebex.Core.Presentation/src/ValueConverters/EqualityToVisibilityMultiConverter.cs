/*
 * Turns the all-values-equal test of EqualityToBoolMultiConverter into Visibility, Visible on true
 * and Collapsed on false; there is no Hidden option and back-conversion is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    [ValueConversion(typeof(IConvertible), typeof(Visibility))]
    public sealed class EqualityToVisibilityMultiConverter : InvertibleValueConverterBase, IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            // A new inner converter is built on each call with this instance's Invert copied in,
            // so inversion is applied once, inside it.
            var converter = new EqualityToBoolMultiConverter { Invert = Invert };

            var isEqual = (bool)converter.Convert(values, targetType, parameter, culture);

            return isEqual ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
