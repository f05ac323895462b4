/*
 * Builds a detection test and its adaptive detection sequence from configuration. CreateNew makes
 * one phoneme per configured entry that has a default level. Initialize stores the configuration,
 * builds a fresh detection and carries accepted results over from an earlier detection, matched by
 * phoneme type. CreateTestSequence depends on that stored configuration, so Initialize must run
 * first or it throws InvalidOperationException. The sequence combines a DetectionAlgorithm, a
 * sorted list of distinct base phonemes and an ordered list of stimulus and mute items.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Norlebex.PhonemeTest.Domain.Configuration.Detection;
    using Norlebex.Core;
    using Norlebex.PhonemeTest.Domain.Common;
    using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

    /// <summary>
    /// Factory class to create and initialize the detection test
    /// </summary>
    public class DetectionFactory : IDetectionFactory
    {
        /// <summary>
        /// Null until Initialize sets it; CreateTestSequence and CreateDetectionSequence read it,
        /// and each Initialize call replaces it.
        /// </summary>
        private IDetectionConfiguration _detectionConfiguration;

        #region Implementation of IDetectionFactory

        /// <summary>
        /// method to create a new DetectionTest
        /// </summary>
        /// <param name="detectionConfiguration">the configuration of the Test</param>
        /// <returns>the new DetectionTest</returns>
        public IDetection CreateNew(IDetectionConfiguration detectionConfiguration)
        {
            // The configuration is dereferenced without a check here, so callers must pass a
            // non-null one; Initialize guards this before calling in.
            var phonemes = new List<IPhoneme>();

            // A null phoneme list yields a detection with no phonemes rather than an error.
            if (detectionConfiguration.Phonemes != null)
            {
                foreach (var phonemeInfo in detectionConfiguration.Phonemes)
                {
                    // Entries without level info or without a default level are skipped, so the
                    // detection can hold fewer phonemes than the configuration lists.
                    if (phonemeInfo.LevelInfo != null && phonemeInfo.LevelInfo.Default != null)
                    {
                        var audibility = new AudiblePhoneme(false, phonemeInfo.LevelInfo.Default.Value);
                        var phoneme = new Phoneme(phonemeInfo.PhonemeType,
                            audibility, 
                            phonemeInfo.LevelInfo, 
                            phonemeInfo.LevelSplOffset, 
                            phonemeInfo.LoudLevelInfo, phonemeInfo.ModerateLevelInfo, phonemeInfo.SoftLevelInfo,
                            phonemeInfo.IsFixedLevel,
                            phonemeInfo.ExpectedThresholdUnaidedMildLevelInfo,
                            phonemeInfo.ExpectedThresholdUnaidedModerateLevelInfo,
                            phonemeInfo.ExpectedThresholdUnaidedSevereLevelInfo,
                            phonemeInfo.ExpectedThresholdAidedMildLevelInfo,
                            phonemeInfo.ExpectedThresholdAidedModerateLevelInfo,
                            phonemeInfo.ExpectedThresholdAidedSevereLevelInfo);
                        // Fixed-level phonemes are accepted at once, and Initialize skips them
                        // because of its IsFixedLevel check, so they never take values from an old
                        // detection.
                        if (phonemeInfo.IsFixedLevel)
                        {
                            phoneme.AcceptMeasurementData();
                        }
                        phonemes.Add(phoneme);
                    }
                }
            }


                   
            var detection = new Detection(phonemes)
                {PhonemeToPhonemeDelay = detectionConfiguration.PhonemeToPhonemeDelayDefault, 
                AnswerToNextOutputDelay = detectionConfiguration.AnswerToNextOutputDelayDefault, 
                NumberOfPresentationsAllowed = detectionConfiguration.NumberOfPresentationsAllowed,
                 NumberOfPhonemesPerStimulus = detectionConfiguration.NumberOfPhonemesPerStimulus};

            return detection;
        }

        /// <summary>
        /// method to initialize a detection with an old Detection, 
        /// if phoneme is present in the old test result, the new phoneme is initialized to these values
        /// </summary>
        /// <param name="detectionConfiguration">the configuration of the Test</param>
        /// <param name="oldDetection">the old Detection where we can copy some values</param>
        /// <returns>the new Detection object</returns>
        public IDetection Initialize(IDetectionConfiguration detectionConfiguration, IDetection oldDetection)
        {
            // Stored first so that a later CreateTestSequence call passes EnsureInitialized and
            // reads this same configuration.
            _detectionConfiguration = detectionConfiguration.ArgumentNotNull("detectionConfiguration");

            var result = CreateNew(_detectionConfiguration);

            foreach (var phoneme in result.Phonemes)
            {
                // oldDetection is not null-checked and its Phonemes are enumerated directly, so it
                // must be non-null whenever a non-fixed phoneme exists.
                if (!phoneme.IsFixedLevel)
                {
                    //Try to copy phoneme with equal type from old test
                    foreach (var oldPhoneme in oldDetection.Phonemes)
                    {
                        // Matches by exact type; if the old detection holds several phonemes of
                        // one type, each match is applied in turn.
                        if (oldPhoneme.PhonemeType == phoneme.PhonemeType)
                        {
                            //initialize Audiblity DiffToDefaultLevel
                            var thresholdOffset = oldPhoneme.PhonemeAudibility.IsAudible && oldPhoneme.PhonemeAudibility.IsAccepted ? ((AudiblePhoneme)oldPhoneme.PhonemeAudibility).HearingThresholdLevel - (int)oldPhoneme.LevelInfo.DefaultValue
                                : 0;
                            // The offset is the old accepted threshold minus the old default
                            // level; for example, threshold 35 and default 30 give 5, which shifts
                            // the new phoneme's hearing threshold level. Unaccepted or inaudible
                            // old phonemes give 0, and nothing is changed.
                            if (thresholdOffset !=0)
                            {
                                phoneme.ChangeHearingThresholdLevel(thresholdOffset);
                            }

                            // An old phoneme that was not accepted leaves the new phoneme at its
                            // defaults and unaccepted.
                            if (oldPhoneme.PhonemeAudibility.IsAudible && oldPhoneme.PhonemeAudibility.IsAccepted)
                            {
                                phoneme.AcceptMeasurementData();
                            }
                            // An accepted but inaudible old result is reproduced by marking the
                            // new phoneme inaudible before accepting it.
                            if (!oldPhoneme.PhonemeAudibility.IsAudible && oldPhoneme.PhonemeAudibility.IsAccepted)
                            {
                                phoneme.SetInaudible();
                                phoneme.AcceptMeasurementData();
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// method to create the detection sequence
        /// </summary>
        /// <returns></returns>
        public IDetectionSequence CreateTestSequence()
        {
            EnsureInitialized();

            // A missing TestConfiguration leads CreateDetectionSequence to return null, so callers
            // can receive a null sequence.
            var sequence = CreateDetectionSequence(_detectionConfiguration.TestConfiguration != null
                ? _detectionConfiguration.TestConfiguration.AlgorithmConfiguration 
                : null);

            return sequence;
        }

        /// <summary>
        /// Ensures the detection sequence is initialized.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Factory not initialized.</exception>
        private void EnsureInitialized()
        {
            if (_detectionConfiguration == null)
            {
                throw new InvalidOperationException("Factory not initialized.");
            }
        }
        #endregion

        
        /// <summary>
        /// Creates the detection sequence
        /// </summary>
        /// <param name="algorithmConfiguration">the configuratio of the detection test</param>
        /// <returns>a new detection sequence</returns>
        private DetectionSequence CreateDetectionSequence(IDetectionAlgorithmConfiguration algorithmConfiguration)
        {
            // The check is repeated here because CreateTestSequence is the only caller and passes
            // null in both of its cases.
            if (_detectionConfiguration.TestConfiguration == null)
            {
                return null;
            }

            // If the template is not an IDetectionSequenceTemplate, the cast gives null, no items
            // are built and the sequence gets empty lists.
            var sequenceTemplate = _detectionConfiguration.TestConfiguration.SequenceTemplate as IDetectionSequenceTemplate;

            var items = new List<IDetectionItem>();
            var itemsIntro = new List<IDetectionItem>();
            // The parameterless algorithm is used whenever no algorithm configuration is given.
            var algorithm = new DetectionAlgorithm();

            if (algorithmConfiguration != null)
            {
                algorithm = new DetectionAlgorithm(
                    algorithmConfiguration.InitialStepSize, algorithmConfiguration.MinStepSize,
                    algorithmConfiguration.StepUpAfterWrongAnswer, algorithmConfiguration.StepDownAfterCorrectAnswer,
                    algorithmConfiguration.EqualAnswersUntilStepSizeDoubles, algorithmConfiguration.NumberOfCorrectAnswersUntilDown,
                    algorithmConfiguration.StepDecreaseFactorOnTurningPoint,
                    algorithmConfiguration.MaxTrialsPerPhoneme, algorithmConfiguration.ExactReversalsPerPhoneme,
                    algorithmConfiguration.ShortReversalsPerPhoneme, 
                    algorithmConfiguration.MaxAtLowerLimit, algorithmConfiguration.MaxAtUpperLimit,
                    algorithmConfiguration.StartVolumeOffset, algorithmConfiguration.PositionOfMuteAfterFirstDetect,
                    algorithmConfiguration.PositionOfMuteAfterLevelAtMinimum);
            }

            var detectionPhonemes = new List<IDetectionPhoneme>();

            if(sequenceTemplate != null)
            {
                //If items are defined in the configuration, create the detection items
                //First the items (phonemes) in the Intro, then the items (phonemes) in the detection test
                for (int mode = 0; mode < 2; mode++)
                {
                    // Pass 0 reads IntroPhonemes, and pass 1 reads Phonemes.
                    var phonemeInfos = sequenceTemplate.IntroPhonemes;

                    if (mode == 1)
                    {
                        phonemeInfos = sequenceTemplate.Phonemes;
                    }

                    if (phonemeInfos != null)
                    {
                        foreach (var detectionPhonemeInfo in phonemeInfos)
                        {
                            // LevelInfo must be non-null here; a missing default becomes
                            // int.MinValue, which then forms both bounds of the intro range.
                            var actualLevelRelativeToL1 =
                                detectionPhonemeInfo.LevelInfo.Default.HasValue
                                ? detectionPhonemeInfo.LevelInfo.Default.GetValueOrDefault()
                                : int.MinValue;

                            var scalarContinuousValueRange = new ScalarContinuousValueRange<int>(
                                actualLevelRelativeToL1, actualLevelRelativeToL1);

                            // Intro items get a range pinned to the single default value, while
                            // test items keep the configured LevelInfo with its full range.
                            IScalarContinuousValueInfo<int> scalarContinuousValueInfo = mode == 1 ? detectionPhonemeInfo.LevelInfo : new ScalarContinuousValueInfo<int>(scalarContinuousValueRange, actualLevelRelativeToL1);

                            DetectionItem item = null;

                            // Each entry yields NumberOfPresentations + 1 items, all with the same
                            // level info.
                            for (int i = 0; i < detectionPhonemeInfo.NumberOfPresentations + 1; i++) //+1 because we need to add one masking item after the item(s)
                            {
                                item = new DetectionItem(detectionPhonemeInfo.PhonemeType, scalarContinuousValueInfo,
                                    actualLevelRelativeToL1, true, detectionPhonemeInfo.NumberOfPresentations);

                                // IntroPhonemes items go into items, while Phonemes items go into
                                // itemsIntro, each followed by a mute item; NumberOfPresentations
                                // 2 in pass 1 gives three stimulus items interleaved with three
                                // mutes, six entries in all.
                                if (mode == 0)
                                {
                                    items.Add(item);
                                }
                                else
                                {
                                    itemsIntro.Add(item);
                                }

                                if(mode != 0)
                                     itemsIntro.Add(GetMuteItem());
                            }
                            
                            // we only add the phoneme, if it's not in the list
                           
                            var contains = true;
                            // item holds the last item created, whose type stands for the whole
                            // entry.
                            if (item != null)
                            {
                                // Get Basephoneme (for TShort, TMedium and TLong)
                                var itemType = item.PhonemeType.GetBasePhoneme();

                                // contains starts true and becomes false once a phoneme with the
                                // same base type is found, so true means the base type is still
                                // new.
                                foreach (var detectionPhoneme in detectionPhonemes)
                                {
                                    if (detectionPhoneme.PhonemeType == itemType)
                                    {
                                        contains = false;
                                        break;
                                    }
                                }

                                // Empty base types are never added, so mute-type entries never
                                // become detection phonemes.
                                if (contains && itemType != PhonemeType.Empty) //exclude T1
                                {
                                    detectionPhonemes.Add(new DetectionPhoneme(itemType));
                                }
                            }
                        }

                    }
                }               
            }

            //concat masking item and phoneme item
            int counter = 0;
            // Prepends the items list in its own order; items [A, A] and itemsIntro [B, M, B, M]
            // become [A, A, B, M, B, M].
            foreach(var i in items)
            {
                itemsIntro.Insert(counter, i);
                counter++;
            }

            //Determine number of distinct test phonemes for the progress bar;
            var distinctTestPhonemesList = new List<PhonemeType>();
            
            // Counts raw types over the combined list, not base types as above, so this count can
            // differ from detectionPhonemes.Count.
            foreach (var var in itemsIntro)
            {
                 if (!distinctTestPhonemesList.Contains(var.PhonemeType) && var.PhonemeType != PhonemeType.Empty)
                 {
                     distinctTestPhonemesList.Add(var.PhonemeType);
                 }
            }
            
            // Empty items are excluded, so mute items do not add to the count.
            algorithm.SetNumberOfTestPhonemes(distinctTestPhonemesList.Count);

            //Sorting the phonemes by phontype
            detectionPhonemes.Sort((x, y) => x.PhonemeType.CompareTo(y.PhonemeType));

            // Without an algorithm configuration, the number of stimuli for the result is 0;
            // detectionPhonemes is passed sorted by enum order.
            var sequence = new DetectionSequence(algorithm, detectionPhonemes, itemsIntro, algorithmConfiguration != null ? algorithmConfiguration.NumberOfStimuliForResult : 0);

            return sequence;
        }

        /// <summary>
        /// Create new DetectionTestItem with level 0 and with TestItem = false
        /// </summary>
        /// <returns>A muting item</returns>
        private DetectionItem GetMuteItem()
        {
            // Empty type, a fixed 0..0 range, level 0, false for the flag and one presentation; a
            // new instance is built on every call.
            return new DetectionItem(PhonemeType.Empty, new ScalarContinuousValueInfo<int>(new ScalarContinuousValueRange<int>(0, 0), 0), 0, false, 1);
        }
    }
}
