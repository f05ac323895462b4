/*
 * Maps a bound value to Visibility by comparing it with the object given to the constructor. A
 * match, after XOR with Invert, shows the element; otherwise it becomes Hidden or Collapsed
 * depending on UseHidden. Back-conversion is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class EqualityToVisibilityConverter : InvertibleValueConverterBase, IValueConverter
    {
        public EqualityToVisibilityConverter(Object objectToCompareTo)
        {
            ObjectToCompareTo = objectToCompareTo;
        }

        /// <summary>
        /// If the "non-equal" value should be represented as Visibility.Hidden 
        ///  -> otherwise as Visibility.Collapsed.
        /// </summary>
        public Boolean UseHidden { get; set; }

        public Object ObjectToCompareTo { get; private set; }

        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var isValueEqualToObjectToCompareTo = Object.Equals(value, ObjectToCompareTo);
            // Object.Equals is used, so null matches null and boxed numbers of different types
            // never match. Example: with Invert true a matching value gives false here and the
            // element is not shown.
            if (isValueEqualToObjectToCompareTo ^ Invert)
            {
                return Visibility.Visible;
            }
            return UseHidden
                ? Visibility.Hidden
                : Visibility.Collapsed;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
