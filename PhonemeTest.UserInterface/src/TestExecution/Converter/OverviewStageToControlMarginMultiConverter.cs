/*
 * Picks a margin Thickness for the overview control from the session wizard, the engine stage and
 * a view name. It first scans the current test result for any completed distinction sequence and
 * any completed recognition sequence. It then chooses the margin from the view name, whether the
 * stage is DetectionOverview, and those two flags.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Converter
{
    /// <summary>
    /// Converter calculate control margin of OverviewControl depend on DemoCenter Stage or Analyze Stage.
    /// </summary> 
    public class OverviewStageToControlMarginMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        /// <summary>
        /// Converts source value to the target value for binding engine.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // These are direct casts, so slots 0 to 2 must hold a session wizard, an engine stage
            // and a view name, and a wrong type throws. CurrentTestResult is read without a null
            // check.
            var sessionWizard = (ISessionWizard)values[0];
            var backEndStage = (SessionEngineStage)values[1];
            var view = (string)values[2];

            var hasDistinctionSequence = false;
            // The flag becomes true if any distinction sequence is completed. Further matches
            // leave it unchanged, and an empty list leaves it false.
            foreach (var sequenceInfo in sessionWizard.CurrentTestResult.DistinctionSequenceInfos)
            {
                if (sequenceInfo.IsCompleted)
                {
                    hasDistinctionSequence = true;
                }
            }

            var hasRecognitionSequence = false;
            // This is the same scan for recognition, except that completion is read from each
            // info's Recognition member.
            foreach (var sequenceInfo in sessionWizard.CurrentTestResult.RecognitionSequenceInfos)
            {
                if (sequenceInfo.Recognition.IsCompleted)
                {
                    hasRecognitionSequence = true;
                }
            }

            // Margins are Thickness(left, top, right, bottom), and the view string must match one
            // of the case labels exactly.
            switch (view)
            {
                case "Detection":
                    switch (backEndStage)
                    {
                        // In the DetectionOverview stage, each view gets a fixed margin, whatever
                        // the two flags say.
                        case SessionEngineStage.DetectionOverview:
                            return new Thickness(0, -80, -60, -80);
                        default:
                            if (!hasDistinctionSequence && !hasRecognitionSequence)
                            {
                                return new Thickness(0, 0, 60, 0);
                            }

                            // This is reached only when at least one flag is true, so the else
                            // branch covers exactly one completed kind. For example, a completed
                            // distinction alone gives a right margin of 30.
                            if (hasDistinctionSequence && hasRecognitionSequence)
                            {
                                return new Thickness(0, 0, 0, 0);
                            }
                            else
                            {
                                return new Thickness(0, 0, 30, 0);
                            }
                    }

                case "Distinction":
                    switch (backEndStage)
                    {
                        case SessionEngineStage.DetectionOverview:
                            return new Thickness(60, 0, -30, 0);
                        default:
                            if (!hasDistinctionSequence && !hasRecognitionSequence)
                            {
                                return new Thickness(-60, -80, 30, -80);
                            }

                            if (hasDistinctionSequence && !hasRecognitionSequence)
                            {
                                return new Thickness(-30, 0, 60, 0);
                            }

                            // The two earlier checks leave only the cases where recognition is
                            // completed. hasDistinctionSequence then separates both completed
                            // (zero margin) from recognition only.
                            if (hasDistinctionSequence)
                            {
                                return new Thickness(0, 0, 0, 0);
                            }
                            else
                            {
                                return new Thickness(-30, -80, -30, -80);
                            }
                    }

                case "Recognition":
                    switch (backEndStage)
                    {
                        case SessionEngineStage.DetectionOverview:
                            return new Thickness(30, 0, 0, 0);
                        default:
                            if (!hasDistinctionSequence && !hasRecognitionSequence)
                            {
                                return new Thickness(-30, -80, 0, -80);
                            }

                            if (hasDistinctionSequence && !hasRecognitionSequence)
                            {
                                return new Thickness(-60, -80, 0, -80);
                            }

                            // Recognition is completed at this point. Without a completed
                            // distinction the left margin is 30; with both completed the margin is
                            // zero.
                            if (!hasDistinctionSequence)
                            {
                                return new Thickness(30, 0, 0, 0);
                            }
                            else
                            {
                                return new Thickness(0, 0, 0, 0);
                            }
                    }

                // Any view name other than the three handled ones gets a zero margin, whatever the
                // stage.
                default:
                    return new Thickness(0, 0, 0, 0);
            }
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
