using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// Expects 2 or more arguments for the converter.
    /// Checks if the value from the first argument is in one of the given lists.
    /// Return true if yes, false if not.
    /// </summary>
    public sealed class IsInListsToBoolConverter : InvertibleValueConverterBase, IMultiValueConverter
    {

        #region Implementation of IMultiValueConverter

        /// <summary>
        /// A null array or fewer than two values returns false without applying Invert.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length <= 1)
            {
                return false;
            }
            var valueToFind = values[0];

            // Entries that are not IEnumerable are ignored; a string is treated as a list of
            // characters.
            var listsWithPossibleValues = values.Skip(1).OfType<IEnumerable>();
            var isInAnyList = listsWithPossibleValues.Any(x => x.Cast<object>().Contains(valueToFind));

            return isInAnyList ^ Invert;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
