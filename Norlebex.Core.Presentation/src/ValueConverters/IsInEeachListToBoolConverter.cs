using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// Expect 2 or more arguments for the Converter.
    /// Check if the value from the first Parameter is in each of the given list.
    /// Return true if yes, false if not.
    /// </summary>
    public sealed class IsInEeachListToBoolConverter: InvertibleValueConverterBase, IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        /// <summary>
        /// With fewer than two values this returns false without applying Invert.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length <= 1)
            {
                return false;
            }
            // Checks that the second value is an IEnumerable; later entries are not checked here.
            values.CheckTypes(typeof (object), typeof (IEnumerable));

            // Non-enumerable entries are dropped, so they neither pass nor fail; a string counts
            // as an enumerable of characters.
            var listsWithPossibleValues = values.Skip(1).OfType<IEnumerable>();
            // Contains uses default equality; with no remaining lists All is true.
            var isInEachList = listsWithPossibleValues.All(list => list.Cast<object>().Contains(values[0]));

            return isInEachList ^ Invert;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
