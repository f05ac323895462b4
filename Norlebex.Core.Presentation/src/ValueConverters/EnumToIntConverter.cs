using System;
using System.Globalization;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
	/// <summary>
	/// This value converter converts a enum value to an int, perhaps Offset by a construction argument
	/// (also accessable via a property setter).
	/// </summary>
    public sealed class EnumToIntConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public EnumToIntConverter()
            : this(0)
        {
        }

        public EnumToIntConverter(int offset)
        {
            Offset = offset;
        }

        public int Offset { get; set; }

        #region IValueConverter Members
        
        /// <summary>
        /// Converts an enum value into an int equivalent, adding the offset 
        /// </summary>
        /// <param name="value">Should evaluate to an enumeration, otherwise an exception is thrown</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Converted value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and UnsetValue map to null rather than to a number.
            if (value.IsNullOrUnsetValue())
            {
                return null;
            }

            value.CheckEnum(typeof (int));
            // The unboxing to int assumes an int-based enum. For example, with Offset 1, the first
            // member (value 0) gives 1, which suits one-based display.
            return ((int) value + Offset);
        }

        /// <summary>
        /// We take a number, subtract the offset and convert it to an enum of type targetType. 
        /// </summary>
        /// <param name="value">(Should take an int)</param>
        /// <param name="targetType">(Should be an enum)</param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>The converted value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.IsNullOrUnsetValue())
            {
                return null;
            }

            value.CheckValue(typeof (int));
            var number = (int) value;
            // Subtracts the offset back: with Offset 1, 1 gives the enum member with value 0.
            // Values without a matching member are still returned as enum values.
            return Enum.ToObject(targetType, number - Offset);
        }

        #endregion
    }
}
