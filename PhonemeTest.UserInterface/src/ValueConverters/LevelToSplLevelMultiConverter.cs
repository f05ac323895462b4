using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    /// <summary>
    /// Shows a level as invariant text after adding the offset stored for the phoneme, whether the
    /// offset table is keyed by PhonemeType or LogatomeType.
    /// </summary>
    public class LevelToSplLevelMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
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
            if (values == null)
            {
                return Binding.DoNothing;
            }
            // "X" is shown when the level is not an integer, such as before any level has been
            // set.
            if (!(values[0] is int))
            {
                return "X";
            }

            var result = (int)values[0];

            // values[1] must be a boxed PhonemeType and at least three values must be bound, or
            // this throws.
            var phoneme = (PhonemeType)values[1];
            var offsetData = values[2] as Dictionary<PhonemeType, int>;
            // Only one of the two casts can succeed, so at most one offset is added; the
            // LogatomeType lookup reuses the phoneme's underlying number.
            var offsetDataLog = values[2] as Dictionary<LogatomeType, int>;
            if (offsetData != null && offsetData.ContainsKey(phoneme))
            {
                result = result + offsetData[phoneme];
            }
            if (offsetDataLog != null && offsetDataLog.ContainsKey((LogatomeType)phoneme))
            {
                result = result + offsetDataLog[(LogatomeType)phoneme];
            }

            // Example: level 45 with an offset of -3 gives "42", always with invariant digits.
            return Format.ToInvariantString(result);
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="values">The value that the binding target produces.</param>
        /// <param name="targetType">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
