/*
 * Returns every value of an enum type as the converted result, taking the type from a Type passed
 * as the converter parameter or else from the bound value's runtime type; converting back is
 * refused.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class EnumValueConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var typeAsParameter = parameter as Type;
            if (typeAsParameter != null)
            {
                return Enum.GetValues(typeAsParameter);
            }
            // A Type parameter wins even when a value is bound. A non-enum type makes
            // Enum.GetValues throw ArgumentException, and with neither a Type nor a value the
            // result is null.
            if (value != null)
            {
                return Enum.GetValues(value.GetType());
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
