/*
 * Turns the bound phoneme info collection into a new collection of graph data points, leaving out
 * fixed-level phonemes. The binding must supply the info collection, a per-phoneme-type offset
 * dictionary and a translation context, in that order. If any of the three is missing, the result
 * is null instead of a collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Library.Presentation.Localization;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Converter
{
    /// <summary>
    /// Converts a list of DetectionPhonemeInfo's to a list of phoneme datapoints.
    /// </summary>
    public class DetectionInfoToDataPointConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        /// <summary>
        /// Converts a list of DetectionPhonemeInfos into a usable list of phoneme data points
        /// </summary>
        /// <param name="values">some DetectionPhonemeInfos and 'dictionary' of extreme offsets per phoneme</param> 
        /// <param name="targetType">the target type</param>
        /// <param name="parameter">object parameter</param>
        /// <param name="culture">the localization culture</param>
        /// <returns>an observable collection of PhonemeDataPoints</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue is what the binding engine passes while a source has no value yet; in
            // that case, as with null, the target gets null.
            if (values[0] == null || values[0] == DependencyProperty.UnsetValue ||
                values[1] == null || values[1] == DependencyProperty.UnsetValue)
            {
                return null;
            }

            // These are direct casts, unlike the as-cast for the third slot, so a value of another
            // type here throws InvalidCastException.
            var phonemeInfos = (ObservableCollection<IPhonemeInfoDataPoint>)values[0];
            var extremeOffsets = (Dictionary<PhonemeType, int>)values[1];
            ITranslationContext translationContext = values[2] as ITranslationContext;
            var dataPoints = new ObservableCollection<PhonemeDataPoint>();

            if (phonemeInfos == null || extremeOffsets == null || translationContext == null)
            {
                return null;
            }

            // Only phonemes whose IsFixedLevel is false become points, so the result can have
            // fewer entries than the input.
            foreach (IPhonemeInfoDataPoint item in phonemeInfos.Where(item => !item.DetectionPhonemeInfo.Phoneme.IsFixedLevel))
            {
                var phoneme = item.DetectionPhonemeInfo.Phoneme;
                var dataPoint = new PhonemeDataPoint { Phoneme = translationContext.TranslateEnum(phoneme.PhonemeType), MaxValue = item.MaxValue, MinValue = item.MinValue };
                // Phonemes whose audibility is not an IAudiblePhoneme are still added, but they
                // keep the threshold and speech ranges PhonemeDataPoint starts with.
                var audiblePhoneme = phoneme.PhonemeAudibility as IAudiblePhoneme;
                if (audiblePhoneme != null)
                {
                    // The threshold is the hearing level shifted by this phoneme type's offset: a
                    // level of 20 plus an offset of 5 gives 25. A type with no dictionary entry
                    // throws KeyNotFoundException.
                    dataPoint.YDetectionThresholdLeft = audiblePhoneme.HearingThresholdLevel + extremeOffsets[phoneme.PhonemeType];
                    dataPoint.LoudSpeechRange.Max = phoneme.LoudLevelInfo.Range.MaxValue;
                    dataPoint.LoudSpeechRange.Min = phoneme.LoudLevelInfo.Range.MinValue;
                    dataPoint.ModerateSpeechRange.Max = phoneme.ModerateLevelInfo.Range.MaxValue;
                    dataPoint.ModerateSpeechRange.Min = phoneme.ModerateLevelInfo.Range.MinValue;
                    dataPoint.SoftSpeechRange.Max = phoneme.SoftLevelInfo.Range.MaxValue;
                    dataPoint.SoftSpeechRange.Min = phoneme.SoftLevelInfo.Range.MinValue;
                }

                dataPoints.Add(dataPoint);
            }

            return dataPoints;
        }
        
        /// <summary>
        /// Returns null, so the binding only works from source to target.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
