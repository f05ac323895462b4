/*
 * Converts a bound value to a bool that says whether it equals the object given to the
 * constructor, optionally inverted, and turns a bool back into that object. A true back-conversion
 * yields ObjectToCompareTo and anything else yields DefaultValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    [ValueConversion(typeof(object), typeof(Boolean))]
    public sealed class EqualityToBoolConverter : InvertibleValueConverterBase, IValueConverter
    {
        /// <summary>
        /// Binding.DoNothing as the default makes a false or non-bool back-conversion leave the
        /// source property unchanged.
        /// </summary>
        private Object _defaultValue = Binding.DoNothing;

        public EqualityToBoolConverter(Object objectToCompareTo)
        {
            ObjectToCompareTo = objectToCompareTo;
        }

        /// <summary>
        /// Used as value if the target could not converted into an object given to this VC
        /// </summary>
        public Object DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public Object ObjectToCompareTo { get; private set; }

        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Object.Equals accepts null on either side, and boxed values of different types, such
            // as int 1 and long 1, are not equal. XOR with Invert flips the result when Invert is
            // set.
            var isValueEqualToObjectToCompareTo = Object.Equals(value, ObjectToCompareTo);
            return isValueEqualToObjectToCompareTo ^ Invert;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // With Invert false a true value returns ObjectToCompareTo; with Invert true a false
            // value does.
            if (value is Boolean && ((Boolean)value) ^ Invert)
            {
                return ObjectToCompareTo;
            }
            return DefaultValue;
        }

        #endregion
    }
}
