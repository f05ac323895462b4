/*
 * Wraps a single bound value in a new List<object>; null becomes an empty list unless
 * NullAsEmptyList is switched off, and converting back is refused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class ItemToListConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public ItemToListConverter()
        {
            NullAsEmptyList = true;
        }

        /// <summary>
        /// If source is null, return an empty list instead of a list with one null value! 
        /// </summary>
        public bool NullAsEmptyList { get; set; }

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null gets this treatment; DependencyProperty.UnsetValue is not null and is
            // wrapped like any other value, and with NullAsEmptyList false the list holds one null
            // entry.
            if (value == null && NullAsEmptyList)
            {
                // A new list is created on every call, so each conversion yields a distinct
                // instance.
                return new List<object>();
            }
            return new List<object> {value};
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
