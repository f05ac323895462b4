/*
 * Swaps visibility in both directions: Visible becomes Collapsed, or Hidden when UseHidden is set,
 * and Hidden or Collapsed become Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class VisibilityInvertConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public Boolean UseHidden { get; set; }

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed Visibility; anything else fails the cast.
            return ConvertVisibility((Visibility) value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the same mapping, so a round trip need not restore the source: with UseHidden
            // false, Hidden converts to Visible and back to Collapsed.
            return ConvertVisibility((Visibility) value);
        }

        private object ConvertVisibility(Visibility visibility)
        {
            return visibility == Visibility.Visible
                ? UseHidden ? Visibility.Hidden : Visibility.Collapsed
                : Visibility.Visible;
        }
        #endregion
    }
}
