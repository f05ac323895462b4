/*
 * Reports whether all bound values are equal by comparing each neighbouring pair, optionally
 * inverted; back-conversion is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class EqualityToBoolMultiConverter : InvertibleValueConverterBase, IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = true;
            // With fewer than two values result stays true, so zero or one value counts as all
            // equal. Example: {1, 1, 2} fails at the second pair and yields false before Invert is
            // applied.
            if (values.Length >= 2)
            {
                for (int i = 1; i < values.Length; i++)
                {
                    if (!Object.Equals(values[i - 1], values[i]))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result ^ Invert;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
