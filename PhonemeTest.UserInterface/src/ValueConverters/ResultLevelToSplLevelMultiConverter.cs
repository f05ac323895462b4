using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    /// <summary>
    /// Shows the first recognition's threshold for a phoneme, plus its offset, as invariant text,
    /// or leaves the target unchanged when there is none.
    /// </summary>
    public class ResultLevelToSplLevelMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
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
            // values[0] must be a boxed PhonemeType and at least three values must be bound, or
            // this throws.
            var phonemeType = (PhonemeType)values[0];
            var recognitions = values[1] as IList<IRecognitionSequenceInfo>;
            // Only the first recognition sequence is read; an empty list or missing preview leaves
            // the target unchanged.
            if (recognitions == null || recognitions.Count == 0 || recognitions[0].Recognition == null || recognitions[0].Recognition.ResultPreviewItems == null)
            {
                return Binding.DoNothing;
            }
            var offsetData = values[2] as Dictionary<PhonemeType, int>;
            var offsetDataLog = values[2] as Dictionary<LogatomeType, int>;

            var correctionFactor = false;
            var result = 0;
            // Item types are matched to the phoneme by their underlying number; if several items
            // match, the last one wins.
            foreach (RecognitionResultPreviewItem resultPreviewItem in recognitions[0].Recognition.ResultPreviewItems)
            {
                if ((int)resultPreviewItem.Type == (int)phonemeType)
                {
                    correctionFactor = true;
                    result = resultPreviewItem.Threshold;
                }
            }

            // Without a matching item the display keeps its previous value rather than showing
            // zero.
            if (!correctionFactor)
            {
                return Binding.DoNothing;
            }
            if (offsetData != null && offsetData.ContainsKey(phonemeType))
            {
                result += offsetData[phonemeType];
            }
            // The LogatomeType lookup reuses the phoneme's number; at most one of the two tables
            // is non-null.
            if (offsetDataLog != null && offsetDataLog.ContainsKey((LogatomeType)phonemeType))
            {
                result += offsetDataLog[(LogatomeType)phonemeType];
            }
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
