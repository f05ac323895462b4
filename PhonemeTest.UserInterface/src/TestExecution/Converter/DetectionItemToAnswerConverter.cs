using System;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;


namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Converter
{
	/// <summary>
	/// Converts a detection item to the translated answer text.
	/// </summary>
	public class DetectionItemToAnswerConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
	{
		/// <summary>
		/// Converts source value to the target value for binding engine.
		/// </summary>
		/// <param name="values"></param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value.If the method returns null, the valid null value is used.
		/// </returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// The "as" cast yields null for a wrong type or an unset value, and the method then
			// returns an empty string.
			var detectionItem = values[0] as IPresentedDetectionItem;
			if (detectionItem == null)
			{
				return string.Empty;
			}

			// The "as" cast yields null for anything other than an ITranslationContext in the second
			// slot, and the method then returns an empty string.
			var test = values[1] as ITranslationContext;

			// A nullable IsDetected means the item has no answer yet, and it is shown as empty
			// text.
			if (test == null || detectionItem.IsDetected == null)
			{
				return string.Empty;
			}

			return detectionItem.IsDetected.Value
				       ? test.Translate("Enums.Norlebex.PhonemeTest.Domain.DetectionButtonType.Detected")
				       : test.Translate("Enums.Norlebex.PhonemeTest.Domain.DetectionButtonType.NotDetected");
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
