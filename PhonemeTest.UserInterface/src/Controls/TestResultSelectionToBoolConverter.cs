using System;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Converter to set a bool value if the selected TestResultInformation equals a value
    /// </summary>
    public class TestResultSelectionToBoolConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding engine.
        /// </summary>
        /// <param name="values">The array of values that the binding engine has provided.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The "is" checks already reject null, so the later null check never fires.
            if (!(values[0] is ITestResultInfo) || !(values[1] is ITestResultInfo))
            {
                return false;
            }

            var firstResult = (ITestResultInfo)values[0];
            var secondResult = (ITestResultInfo)values[1];

            if (firstResult == null || secondResult == null)
            {
                return false;
            }

            // Two results count as the same selection when their SessionCreationDate values are
            // equal; other fields are not compared.
            bool result = firstResult.SessionCreationDate == secondResult.SessionCreationDate;
            return result;
        }

        /// <summary>
        /// Bindings using this converter must be one-way; returning null gives the binding engine
        /// nothing to write back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
