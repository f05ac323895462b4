/*
 * Turns a test result into an observable collection of PhonemeDataPoint objects, one per detection
 * phoneme, to feed a graph. The multi-value Convert reads a translation context, a primary result
 * and an optional comparison result. From these it fills the left and right confusion annotations,
 * audibility flags, thresholds, speech ranges and expected threshold bands. The single-value
 * Convert takes only a result and fills a reduced point: raw enum name, left values, MinValue and
 * speech ranges. Both paths share the static helpers for thresholds and ranges, and both
 * ConvertBack methods return null.
 */
using System.Linq;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom;
using Norlebex.PhonemeTest.Library.Presentation.Localization;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Converter
{
    public class TestResultToPhonemeDataPointConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter, IValueConverter
    {
        #region formulare-workaround Ersatz fuer GetAnnotationText(CultureInfo culture, TestResultInfo testResult, IDetectionPhonemeInfo detectionPhonemeInfo)

        /// <summary>
        /// Appends one "name (countx)" line per confusion entry, with the name translated and the
        /// count formatted in the binding culture. For example, entries A→3 and B→1 give "A (3x)\nB
        /// (1x)", because Trim drops the newline after the last entry. The result is an empty
        /// string when HasConfusion is false, including when testResult is null.
        /// </summary>
        private static string GetAnnotationText(CultureInfo culture, ITestResultInfo testResult, IDetectionPhonemeInfo detectionPhonemeInfo, ITranslationContext translationContext)
        {
            string annotationText = string.Empty;

            if (HasConfusion(testResult, detectionPhonemeInfo))
            {
                var confusions = testResult.RecognitionConfusions[detectionPhonemeInfo.Phoneme.PhonemeType];

                foreach (var confusion in confusions)
                {
                    var logatomeName = translationContext.TranslateEnum(confusion.Key);
                    annotationText += string.Format(culture, "{0} ({1}x)" + Environment.NewLine, logatomeName, confusion.Value.ToString(culture));
                }
            }

            // Trim last new line.
            return annotationText.Trim();
        }

        /// <summary>
        /// True only when the result exists and holds a non-null confusion entry for this phoneme
        /// type. The null check on testResult is what lets the right-hand annotation be built when
        /// no comparison result is bound.
        /// </summary>
        private static bool HasConfusion(ITestResultInfo testResult, IDetectionPhonemeInfo detectionPhonemeInfo)
        {
            return testResult != null && testResult.RecognitionConfusions.ContainsKey(detectionPhonemeInfo.Phoneme.PhonemeType) && testResult.RecognitionConfusions[detectionPhonemeInfo.Phoneme.PhonemeType] != null;
        }
        #endregion

        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // DependencyProperty.UnsetValue shows up while one of the bindings has not produced a
            // value yet, so no collection is built until all of them have.
            if (values.Any(x => x == DependencyProperty.UnsetValue))
            {
                return null;
            }

            // Binding order is 0 translation context, 1 primary result and 2 an optional
            // comparison result; the casts run before the null checks, so a value of another type
            // throws here.
            var translationContext = (ITranslationContext)values[0];
            var testResult = (ITestResultInfo)values[1];
            ITestResultInfo compareToTestResult = null;

            if (values.Length > 2)
            {
                compareToTestResult = (ITestResultInfo)values[2];
            }

            var collection = new ObservableCollection<PhonemeDataPoint>();

            // A missing translation context yields null, while a missing primary result yields an
            // empty collection, so the graph shows nothing in either case.
            if (translationContext == null)
            {
                return null;
            }

            if (testResult == null)
            {
                return collection;
            }

            PhonemeDataPoint dataPoint;

            // Only phonemes of the primary result produce points; phonemes that appear only in the
            // comparison result are not shown.
            foreach (var detectionPhonemeInfo in testResult.DetectionPhonemeInfos)
            {
                // MaxValue shifts the level range by the phoneme's SPL offset, e.g. 80 + 5 = 85;
                // MinValue is not set on this path.
                dataPoint = new PhonemeDataPoint
                {
                    Phoneme = translationContext.TranslateEnum(detectionPhonemeInfo.Phoneme.PhonemeType),
                    AnnotationTextLeft = GetAnnotationText(culture, testResult, detectionPhonemeInfo, translationContext),
                    AnnotationTextRight = GetAnnotationText(culture, compareToTestResult, detectionPhonemeInfo, translationContext),
                    IsAcceptedLeft = detectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted,
                    IsInaudibleLeft = !detectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAudible,
                    YDetectionThresholdLeft = GetHearingThreshold(detectionPhonemeInfo, testResult),
                    YRecognitionThresholdLeft = GetRecognitionThreshold(detectionPhonemeInfo, testResult),
                    MaxValue = detectionPhonemeInfo.Phoneme.LevelInfo.Range.MaxValue + detectionPhonemeInfo.Phoneme.LevelSplOffset,
                };

                InitializeSpeechRanges(dataPoint, detectionPhonemeInfo);
                InitializeThresholdInfos(dataPoint, detectionPhonemeInfo);

                if (compareToTestResult != null)
                {
                    // SingleOrDefault throws if the comparison result has two infos of the same
                    // phoneme type. A missing match gives not accepted, inaudible, a detection
                    // threshold of 0 and a recognition threshold of null.
                    var comparedPhonemeInfo = compareToTestResult.DetectionPhonemeInfos.SingleOrDefault(point => point.Phoneme.PhonemeType == detectionPhonemeInfo.Phoneme.PhonemeType);
                    dataPoint.IsAcceptedRight = comparedPhonemeInfo != null && comparedPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted;
                    dataPoint.IsInaudibleRight = comparedPhonemeInfo == null || !comparedPhonemeInfo.Phoneme.PhonemeAudibility.IsAudible;
                    dataPoint.YDetectionThresholdRight = GetHearingThreshold(comparedPhonemeInfo, compareToTestResult);
                    dataPoint.YRecognitionThresholdRight = GetRecognitionThreshold(comparedPhonemeInfo, compareToTestResult);
                }

                collection.Add(dataPoint);
            }

            return collection;
        }

        // Needed for two way bindings e.g. on AnnotationText
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returning null pushes nothing back to the binding sources.
            return null;
        }
        #endregion
        #region IValueConverter members
        /// <summary>
        /// Unlike the multi-value path, a null result yields null rather than an empty collection.
        /// The phoneme label is the untranslated enum name, and annotations, comparison values and
        /// threshold bands are left unset.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var testResult = (ITestResultInfo)value;

            var collection = new ObservableCollection<PhonemeDataPoint>();

            if (testResult == null)
            {
                return null;
            }

            PhonemeDataPoint dataPoint;

            foreach (var detectionPhonemeInfo in testResult.DetectionPhonemeInfos)
            {
                dataPoint = new PhonemeDataPoint
                {
                    Phoneme = detectionPhonemeInfo.Phoneme.PhonemeType.ToString(),
                    IsAcceptedLeft = detectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted,
                    IsInaudibleLeft = !detectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAudible,
                    YDetectionThresholdLeft = GetHearingThreshold(detectionPhonemeInfo, testResult),
                    YRecognitionThresholdLeft = GetRecognitionThreshold(detectionPhonemeInfo, testResult),
                    MaxValue = detectionPhonemeInfo.Phoneme.LevelInfo.Range.MaxValue + detectionPhonemeInfo.Phoneme.LevelSplOffset,
                    MinValue = detectionPhonemeInfo.Phoneme.LevelInfo.Range.MinValue + detectionPhonemeInfo.Phoneme.LevelSplOffset,
                };

                InitializeSpeechRanges(dataPoint, detectionPhonemeInfo);

                collection.Add(dataPoint);
            }
            return collection;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }


        /// <summary>
        /// Null when there is no phoneme info or no recorded difference for its type; otherwise
        /// hearing threshold plus difference, e.g. 40 + 12 = 52. For an inaudible phoneme the
        /// hearing threshold is 0, so the result equals the difference alone.
        /// </summary>
        private static double? GetRecognitionThreshold(IDetectionPhonemeInfo detectionPhonemeInfo, ITestResultInfo testresult)
        {
            if (detectionPhonemeInfo == null || !testresult.RecognitionToDetectionThresholdDifferences.ContainsKey(detectionPhonemeInfo.Phoneme.PhonemeType))
            {
                return null;
            }

            var hearingThreshold = GetHearingThreshold(detectionPhonemeInfo, testresult);

            return hearingThreshold + testresult.RecognitionToDetectionThresholdDifferences[detectionPhonemeInfo.Phoneme.PhonemeType];
        }

        /// <summary>
        /// Returns 0 for a missing or inaudible phoneme. Otherwise the audibility is cast to
        /// IAudiblePhoneme, and the per-type SPL offset of the given result is added, e.g. level 30
        /// + offset 7 = 37.
        /// </summary>
        private static double GetHearingThreshold(IDetectionPhonemeInfo detectionPhonemeInfo, ITestResultInfo testResult)
        {
            if (detectionPhonemeInfo == null || !detectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAudible)
            {
                return 0;
            }

            var audiblePhoneme = (IAudiblePhoneme)detectionPhonemeInfo.Phoneme.PhonemeAudibility;

            return audiblePhoneme.HearingThresholdLevel + testResult.SplOffsets[detectionPhonemeInfo.Phoneme.PhonemeType];
        }

        /// <summary>
        /// Speech ranges are copied as they are, without the LevelSplOffset that is added to
        /// MaxValue.
        /// </summary>
        private static void InitializeSpeechRanges(PhonemeDataPoint dataPoint, IDetectionPhonemeInfo detectionPhonemeInfo)
        {
            dataPoint.LoudSpeechRange.Max = detectionPhonemeInfo.Phoneme.LoudLevelInfo.Range.MaxValue;
            dataPoint.LoudSpeechRange.Min = detectionPhonemeInfo.Phoneme.LoudLevelInfo.Range.MinValue;

            dataPoint.ModerateSpeechRange.Max = detectionPhonemeInfo.Phoneme.ModerateLevelInfo.Range.MaxValue;
            dataPoint.ModerateSpeechRange.Min = detectionPhonemeInfo.Phoneme.ModerateLevelInfo.Range.MinValue;

            dataPoint.SoftSpeechRange.Max = detectionPhonemeInfo.Phoneme.SoftLevelInfo.Range.MaxValue;
            dataPoint.SoftSpeechRange.Min = detectionPhonemeInfo.Phoneme.SoftLevelInfo.Range.MinValue;
        }

        /// <summary>
        /// Only the aided mild band is checked; when it is present, the other five
        /// expected-threshold level infos are read without null checks. When it is absent, both
        /// infos are set to empty ThresholdInfo objects so they are never null.
        /// </summary>
        private static void InitializeThresholdInfos(PhonemeDataPoint dataPoint, IDetectionPhonemeInfo detectionPhonemeInfo)
        {
            if (detectionPhonemeInfo.Phoneme.ExpectedThresholdAidedMildLevelInfo == null)
            {
                dataPoint.ThresholdInfoUnaided = new ThresholdInfo();

                dataPoint.ThresholdInfoAided = new ThresholdInfo();

                return;
            }

            dataPoint.ThresholdInfoAided = new ThresholdInfo();
            dataPoint.ThresholdInfoAided.MildMax = detectionPhonemeInfo.Phoneme.ExpectedThresholdAidedMildLevelInfo.Range.MaxValue;
            dataPoint.ThresholdInfoAided.MildMin = detectionPhonemeInfo.Phoneme.ExpectedThresholdAidedMildLevelInfo.Range.MinValue;

            dataPoint.ThresholdInfoAided.ModerateMax = detectionPhonemeInfo.Phoneme.ExpectedThresholdAidedModerateLevelInfo.Range.MaxValue;
            dataPoint.ThresholdInfoAided.ModerateMin = detectionPhonemeInfo.Phoneme.ExpectedThresholdAidedModerateLevelInfo.Range.MinValue;

            dataPoint.ThresholdInfoAided.SevereMax = detectionPhonemeInfo.Phoneme.ExpectedThresholdAidedSevereLevelInfo.Range.MaxValue;
            dataPoint.ThresholdInfoAided.SevereMin = detectionPhonemeInfo.Phoneme.ExpectedThresholdAidedSevereLevelInfo.Range.MinValue;

            dataPoint.ThresholdInfoUnaided = new ThresholdInfo();
            dataPoint.ThresholdInfoUnaided.MildMax = detectionPhonemeInfo.Phoneme.ExpectedThresholdUnaidedMildLevelInfo.Range.MaxValue;
            dataPoint.ThresholdInfoUnaided.MildMin = detectionPhonemeInfo.Phoneme.ExpectedThresholdUnaidedMildLevelInfo.Range.MinValue;

            dataPoint.ThresholdInfoUnaided.ModerateMax = detectionPhonemeInfo.Phoneme.ExpectedThresholdUnaidedModerateLevelInfo.Range.MaxValue;
            dataPoint.ThresholdInfoUnaided.ModerateMin = detectionPhonemeInfo.Phoneme.ExpectedThresholdUnaidedModerateLevelInfo.Range.MinValue;

            dataPoint.ThresholdInfoUnaided.SevereMax = detectionPhonemeInfo.Phoneme.ExpectedThresholdUnaidedSevereLevelInfo.Range.MaxValue;
            dataPoint.ThresholdInfoUnaided.SevereMin = detectionPhonemeInfo.Phoneme.ExpectedThresholdUnaidedSevereLevelInfo.Range.MinValue;
        }

        #endregion
    }
}
