using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// First parameter expects an IEnumerable, second an index.
    /// You can also add a startIndex. Default is 0.
    /// Pass a value as single binding. If a value only contains one IEnumerable, you can use a static StartIndex.
    /// </summary>
    public sealed class ItemFromIndexMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter, IValueConverter
    {
        /// <summary>
        /// Default 0
        /// </summary>
        public int StartIndex { get; set; }

        public ItemFromIndexMultiConverter()
        {
            StartIndex = 0;
        }

        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Values must be exactly two items, list then index, else this throws; null or unset
        /// entries return null.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            values.CheckCount(2, ParamCountEnum.Exact);
            if (values.HasNullOrUnsetValue() || !(values[0] is IEnumerable))
            {
                return null;
            }
            var list = (IEnumerable)values[0];
            // The index must be a boxed int, otherwise the unbox throws.
            var index = (int)values[1];

            // Counting begins at StartIndex, so with StartIndex 1 an index of 1 returns the first
            // item.
            var i = StartIndex;
            foreach (var item in list)
            {
                if(i==index)
                {
                    return item;
                }
                i++;
            }
            // An index below StartIndex or past the end gives null.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For a single binding StartIndex picks the item; counting begins at StartIndex, so its
            // index is StartIndex + StartIndex.
            var values = new[] { value, StartIndex + StartIndex };
            return Convert(values, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
