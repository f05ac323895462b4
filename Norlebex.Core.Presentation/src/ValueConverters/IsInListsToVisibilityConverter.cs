using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// Expects 2 or more arguments for the converter.
    /// Checks if the value from the first argument is in one of the given lists.
    /// Return Visible if yes, Collapsed if not.
    /// </summary>
    public sealed class IsInListsToVisibilityConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        /// <summary>
        /// Each instance owns its inner converter, so Invert set here affects only this instance.
        /// </summary>
        private readonly IsInListsToBoolConverter _isInListsToBoolConverter = new IsInListsToBoolConverter();

        public bool Invert
        {
            get { return _isInListsToBoolConverter.Invert; }
            set { _isInListsToBoolConverter.Invert = value; }
        }

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The inner converter has already applied Invert, so a true result always means
            // Visible.
            var isInLists = (bool)_isInListsToBoolConverter.Convert(values, targetType, parameter, culture);

            // A false result maps to Collapsed; there is no Hidden option.
            return isInLists ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
