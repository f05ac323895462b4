using System;
using System.Globalization;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This class converts enum values to UInt's and vice versa.
    /// </summary>
    public sealed class EnumToUIntConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        #region IValueConverter Members
        
        /// <summary>
        /// Converts an enum value into an uint equivalent 
        /// </summary>
        /// <param name="value">Should evaluate to an enumeration, otherwise an exception is thrown</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Converted value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.IsNullOrUnsetValue())
            {
                return null;
            }

            value.CheckEnum(typeof (uint));
            // Unboxing to uint requires the enum's underlying type to be uint.
            return (uint) value;
        }

        /// <summary>
        /// We take a number and convert it to an enum of type targetType
        /// </summary>
        /// <param name="value">(Should take an uint)</param>
        /// <param name="targetType">(Should be an enum)</param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>The converted value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The target type is checked before the null check, so a wrong type fails even for
            // null input.
            targetType.CheckIsType(typeof (Enum));
            if (value.IsNullOrUnsetValue())
            {
                return null;
            }

            value.CheckValue(typeof (uint));
            // Numbers without a matching member still produce an enum value.
            return Enum.ToObject(targetType, value);
        }

        #endregion
    }
}
