/*
 * Compares two bound DateTime values and returns a bool chosen by the DateCompareType property,
 * for use in a MultiBinding and directly from XAML through the markup extension base. Convert
 * first checks the count and types of the values, returns UnsetValue while either value is
 * missing, then maps the sign of CompareTo onto the selected comparison.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This class converts the result of a DateTime compare operation to
    /// either true or false depending on the DateCompareType enum
    /// </summary>
    public sealed class DateComparisonToBoolMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        public DateComparisonToBoolMultiConverter()
        {
        }

        public DateComparisonToBoolMultiConverter(DateCompareType dateCompareType)
        {
            DateCompareType = dateCompareType;
        }

        public DateCompareType DateCompareType { get; set; }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] src
            // values[1] compare to

            values.CheckCount(2, ParamCountEnum.Exact);
            values.CheckTypes(typeof (DateTime), typeof (DateTime));

            // While either value is null or unset, UnsetValue is returned instead of a comparison
            // result.
            if (values.HasNullOrUnsetValue())
            {
                return DependencyProperty.UnsetValue;
            }

            var dateSrc = (DateTime) values[0];
            var dateTarget = (DateTime) values[1];

            // cmp is negative, zero or positive; for example, comparing 1 Jan to 2 Jan gives a
            // negative value, so Earlier and EarlierOrEqual return true.
            var cmp = dateSrc.CompareTo(dateTarget);

            switch (DateCompareType)
            {
                case DateCompareType.Equal:
                    return cmp == 0;

                case DateCompareType.NotEqual:
                    return cmp != 0;

                case DateCompareType.Later:
                    return cmp > 0;

                case DateCompareType.Earlier:
                    return cmp < 0;

                case DateCompareType.LaterOrEqual:
                    return (cmp >= 0);

                case DateCompareType.EarlierOrEqual:
                    return (cmp <= 0);

                default:
                    // Any DateCompareType value without a case above throws here.
                    throw new ArgumentException("No DateCompareType selected in DateComparisonToBoolMultiConverter");
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
