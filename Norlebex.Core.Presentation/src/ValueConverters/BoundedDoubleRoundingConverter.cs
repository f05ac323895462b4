using System;
using System.Globalization;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This converter rounds a double value to a given number of places, respecting a lower and an upper bound.
    /// Values above or below that range produce '&gt; Max' or '&lt; Min'. Values that are not doubles, NaN,
    /// double.MinValue and double.MaxValue produce an 'n/a'.
    /// </summary>
    /// <param name="Min">The lower bound</param>
    /// <param name="Max">The upper bound</param>
    /// <param name="Digits">The number of places to round to</param>
    public sealed class BoundedDoubleRoundingConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public BoundedDoubleRoundingConverter()
        {
            // The widest bounds accept every finite value. The extremes themselves are reported as
            // "n/a" before the bounds are checked.
            Min = double.MinValue;
            Max = double.MaxValue;
            Digits = 0;
        }

        public double Min { get; set; }
        public double Max { get; set; }
        public int Digits { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed int or float is not a double here, so it also gives "n/a".
            if (!(value is double))
            {
                return "n/a";
            }

            var dbl = (double) value;
            if (double.IsNaN(dbl) || dbl.Equals(double.MinValue) || dbl.Equals(double.MaxValue))
            {
                return "n/a";
            }

            // Math.Round uses banker's rounding: with Digits 0, 2.5 gives 2 and 3.5 gives 4.
            var result = Math.Round(dbl, Digits);
            // The comparison uses the unrounded value. For example, with Max 10 and Digits 0, 10.4
            // gives "> 10" rather than 10.
            if (dbl > Max)
            {
                return string.Format(culture, "> {0}", Math.Round(Max, Digits));
            }

            if (dbl < Min)
            {
                return string.Format(culture, "< {0}", Math.Round(Min, Digits));
            }

            // In range, a double is returned rather than a string, so formatting is left to the
            // binding.
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
