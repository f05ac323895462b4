/*
 * Shows a string array as one comma-separated string and splits edited text back into an array.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class StringArrayToStringConverter : InvertibleValueConverterBase, IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var arr = value as string[];
            if (arr != null)
            {
                // Elements are joined with ', '; any value that is not a string[] gives null.
                return String.Join(", ", arr);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {    
            // Splits on ',' and trims each part, so 'a, b' gives {"a", "b"}; an element that held
            // a comma returns as two, and an empty string gives one empty element.
            var strs = ((string) value).Split(new[] {','});
            return strs.Select(x => x.Trim()).ToArray();
        }

        #endregion
    }
}
