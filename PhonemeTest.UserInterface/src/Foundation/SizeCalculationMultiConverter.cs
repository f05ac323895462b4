/*
 * Folds the double values of a multi-binding into one double, working left to right. The first
 * double becomes the running result, and each later one is subtracted, or added when the converter
 * parameter is exactly the string "Addition". For example, values {800.0, 120.0, 30.0} give 650 by
 * default and 950 with "Addition". Only double is accepted as the target type, and converting back
 * is not supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    /// <summary>
    /// Calculates value based on two doubles. Defaults to double subtraction operation
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class SizeCalculationMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        #region IMultiValueConverter Members

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(double))
            {
                throw new InvalidOperationException("Only target type double supported by this converter!");
            }
            var result = double.NaN;
            var operation = Operation.Subtraction;
            var parameterAsString = parameter as String;
            if (parameterAsString != null)
            {
                if (parameterAsString == "Addition")
                {
                    operation = Operation.Addition;
                }
            }


            // Entries that are not doubles are skipped, and with no doubles at all the result
            // stays NaN.
            foreach (var value in values)
            {
                if (!(value is double)) continue;
                // NaN marks that no operand has been taken yet. double.Equals treats NaN as equal
                // to NaN, so this test works where == would always be false.
                if (result.Equals(double.NaN))
                {
                    result = (double)value;
                    continue;
                }
                switch (operation)
                {
                    case Operation.Addition:
                        result += (double)value;
                        break;
                    case Operation.Subtraction:
                        result -= (double)value;
                        break;
                }
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        private enum Operation
        {
            Addition,
            Subtraction
        }
    }
}
