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
            // Without the sequences or a phoneme type (taken as PhonemeType or LogatomeType, like the
            // wrapped converter does) values[0] is passed on unchanged.
            var recognitionPreviewOutputTypes = values[5] as System.Collections.Generic.List<IRecognitionSequenceInfo> ?? new System.Collections.Generic.List<IRecognitionSequenceInfo>();
            var phonemeType = values[3] is Domain.PhonemeType || values[3] is Domain.LogatomeType ? (Domain.PhonemeType?)(Domain.PhonemeType)values[3] : null;
		    foreach (var sequence in recognitionPreviewOutputTypes)
		    {
		        var items = sequence.Recognition.ResultPreviewItems;
		        // SingleOrDefault throws if a sequence has two preview items of the same phoneme
		        // type. When several sequences match, the last match wins.
		        var result = items.SingleOrDefault(x => x.Type == (Domain.LogatomeType?)phonemeType);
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
