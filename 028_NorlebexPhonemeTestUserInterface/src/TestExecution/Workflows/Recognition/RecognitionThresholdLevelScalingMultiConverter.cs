using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.UserInterface.TestExecution.Converter;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Recognition
{
	/// <summary>
	/// Wraps ThresholdLevelScalingMultiConverter and replaces values[0] with the recognition
	/// threshold for this phoneme type before delegating to it.
	/// </summary>
	public class RecognitionThresholdLevelScalingMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
	{
		public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
		{
            // Binding order: index 3 is the phoneme type and index 5 is the recognition sequence
            // list. A binding with fewer values throws here.
            var recognitionPreviewOutputTypes = (System.Collections.Generic.List<IRecognitionSequenceInfo>)values[5];
            var phonemeType = (Domain.PhonemeType)values[3];
		    foreach (var sequence in recognitionPreviewOutputTypes)
		    {
		        var items = sequence.Recognition.ResultPreviewItems;
		        // SingleOrDefault throws if a sequence has two preview items of the same phoneme
		        // type. When several sequences match, the last match wins.
		        var result = items.SingleOrDefault(x => x.Type == (Domain.LogatomeType)phonemeType);
		        if (result != null) values[0] = result.Threshold;
		    }

		    var thresholdLevelScalingMultiConverter = new ThresholdLevelScalingMultiConverter();
		    return thresholdLevelScalingMultiConverter.Convert(values, targetType, parameter, culture);
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}
}
