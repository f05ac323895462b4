/*
 * Binds a bool to one flag of a flags enum. Convert reports whether every bit of
 * EnumValueToCompareTo is set in the bound enum value, and ConvertBack toggles those bits and
 * returns the result as the target enum type. The bits read in Convert are kept in _targetValue
 * and reused by ConvertBack, so a back-conversion builds on the last forward conversion of the
 * same instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class FlaggedEnumToBoolConverter : InvertibleValueConverterBase, IValueConverter
    {
        /// <summary>
        /// Bits of the last bound enum value as a uint, written by both Convert and ConvertBack.
        /// </summary>
        private uint _targetValue;

        public FlaggedEnumToBoolConverter() { }
        public FlaggedEnumToBoolConverter(uint enumValueToCompareTo)
        {
            EnumValueToCompareTo = enumValueToCompareTo;
        }

        /// <summary>
        /// An Enum-value as a flag to set true or false
        /// </summary>
        public uint EnumValueToCompareTo { get; private set; }

        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var isValueEqualToObjectToCompareTo = false;
            if (value is Enum)
            {
                // The underlying value is widened first so any integral underlying type is accepted.
                _targetValue = unchecked((uint)System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
                // Example: value 5 with flag 4 gives true, with flag 2 false; a flag of 0 always
                // counts as set.
                isValueEqualToObjectToCompareTo = HasFlag(_targetValue, EnumValueToCompareTo);
            }

            return isValueEqualToObjectToCompareTo ^ Invert;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // XOR toggles the flag bits: from 5 with flag 4 the result is 1, and a second call
            // gives 5 again.
            _targetValue = AddOrRemoveFlagFromEnum(_targetValue, EnumValueToCompareTo);
            // targetType must be an enum type for Enum.ToObject to succeed.
            return Enum.ToObject(targetType, _targetValue);
        }

        private static bool HasFlag(uint enumValue, uint flag)
        {
            return (enumValue & flag) == flag;
        }

        private static uint AddOrRemoveFlagFromEnum(uint enumValue, uint flag)
        {
            return enumValue ^ flag;
        }

        #endregion


    }
}
