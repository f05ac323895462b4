using System;
using System.Globalization;
using System.Windows.Data;

using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    /// <summary>
    /// Reports whether a stage tile should appear inactive; at present this is only the Recognition
    /// tile while the detection thresholds are being measured.
    /// </summary>
    public class CurrentStageToInactiveConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currentStage = (SessionEngineStage)value;
            var inactivateStage = (SessionEngineStage)parameter;

            // Both value and parameter must be SessionEngineStage, or the casts above throw.
            if (inactivateStage == SessionEngineStage.RecognitionDistinctionOverview)
            {
                return currentStage == SessionEngineStage.DetectionOverview;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
