/*
 * Compares two bound values as numbers and yields a bool for a bool-typed binding target. Each
 * value is turned into text and parsed as a double. The two are then compared with
 * EqualityOperator, first value on the left, and the inherited Invert flag can negate the outcome.
 * Any input that cannot be compared yields UnsetValue, so the binding uses its fallback.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    /// <summary>
    /// A multi value converter to compare two numeric values
    /// </summary>
    public class NumericComparisonToBoolMultiConverter : InvertibleValueConverterBase, IMultiValueConverter
    {
        /// <summary>
        /// This parameterless form, usable from XAML, defaults to an equality check.
        /// </summary>
        public NumericComparisonToBoolMultiConverter()
        {
            this.EqualityOperator = EqualityOperator.EqualTo;
        }

        public NumericComparisonToBoolMultiConverter(EqualityOperator equalityOperator)
        {
            this.EqualityOperator = equalityOperator;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the EqualityOperator that is used to compare the input values.
        /// </summary>
        public EqualityOperator EqualityOperator { get; set; }

        #endregion
     
        public object Convert(
            object[] values, 
            Type targetType, 
            object parameter, 
            CultureInfo culture)
        {
            // IsAssignableFrom(typeof(bool)) also accepts object as the target type, so
            // object-typed targets pass this check too.
            if (!targetType.IsAssignableFrom(typeof(bool)))
            {
                throw new NotSupportedException("Only target type bool supported");
            }

            // Only the first two values are compared, and any further values are ignored.
            if (values == null || values.Length < 2 || values[0] == null || values[1] == null)
            {
                return DependencyProperty.UnsetValue;
            }
            double number1;
            double number2;
            // double.TryParse here uses the current thread culture, not the culture argument. For
            // example, an int 3 and a double 3.0 both parse to 3, so EqualTo gives true. Text that
            // is not numeric makes the method return UnsetValue.
            var parse1 = double.TryParse(values[0].ToString(), out number1);
            var parse2 = double.TryParse(values[1].ToString(), out number2);

            if (parse1 && parse2)
            {
                   
                    var result = false;
                    switch (this.EqualityOperator)
                    {
                        case EqualityOperator.LessThanOrEqualTo:
                            result = number1 <= number2;
                            break;
                        case EqualityOperator.LessThan:
                            result = number1 < number2;
                            break;
                        case EqualityOperator.EqualTo:
                            result = number1 == number2;
                            break;
                        case EqualityOperator.GreaterThan:
                            result = number1 > number2;
                            break;
                        case EqualityOperator.GreaterThanOrEqualTo:
                            result = number1 >= number2;
                            break;
                        // An operator outside the five handled cases returns UnsetValue, and
                        // Invert is not applied to it.
                        default:
                            return DependencyProperty.UnsetValue;
                    }

                    // For example, LessThan with 2 and 5 gives true, or false when Invert is set.
                    if (this.Invert)
                    {
                        result = !result;
                    }

                    return result;
            }

            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(
            object value, 
            Type[] targetTypes, 
            object parameter, 
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
