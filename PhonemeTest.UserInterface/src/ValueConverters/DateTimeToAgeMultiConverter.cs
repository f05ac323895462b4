using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    /// <summary>
    /// Formats an age from a birth date, in months below two years and in whole years otherwise,
    /// using the translated templates.
    /// </summary>
    public class DateTimeToAgeMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        #region implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var translationContext = values[0] as ITranslationContext;
            // Both a translation context and a DateTime are required; anything else gives
            // UnsetValue.
            if (translationContext == null || !(values[1] is DateTime))
            {
                return DependencyProperty.UnsetValue;
            }

            var birthOfDate = (DateTime)values[1];

            var today = DateTime.Today;
            // The raw year difference ignores whether the birthday has passed this year; it is
            // corrected below.
            var ageYear = today.Year - birthOfDate.Year;
            var ageMonth = today.Month - birthOfDate.Month;
            var ageDay = today.Day - birthOfDate.Day;

            // Checked before the correction, so a year difference of 111 shows "-" even if the
            // real age is 110.
            if (ageYear > 110)
            {
                return "-";
            }

            int age = ageYear;

            // Subtract one year if this year's birthday has not yet come, e.g. born 15 March,
            // today 10 March.
            if (ageMonth < 0 || (ageMonth == 0 && ageDay < 0))
            {
                age--;
            }

            if (age < 2)
            {
                // ageInMonth starts as the month difference and can be negative before the year
                // offsets are added.
                int ageInMonth = ageMonth;

                if (ageDay < 0)
                {
                    ageInMonth--;
                }
                // Example: born 20 Nov, today 10 Mar of the next year: ageYear 1, ageMonth -8,
                // ageDay -10 gives -8 - 1 + 12 = 3 months.
                if (ageYear == 1)
                {
                    ageInMonth += 12;
                }
                // Covers a year difference of 2 when the second birthday has not yet come, e.g. 23
                // months.
                if (ageYear == 2)
                {
                    ageInMonth += 24;
                }
                string format = translationContext.Translate("PhonemeTest.UserInterface.Controls.DateEditTextBox.Months");
                string result;
                // The TryFormat result is not checked; if it fails, the output variable is what
                // gets returned.
                Format.TryFormat(format, CultureInfo.CurrentCulture, out result, ageInMonth);
                return result;
            }

            string yearsformat = translationContext.Translate("PhonemeTest.UserInterface.Controls.DateEditTextBox.Years");


            string resultYearStr;
            Format.TryFormat(yearsformat, CultureInfo.CurrentCulture, out resultYearStr, age);

            return resultYearStr;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
