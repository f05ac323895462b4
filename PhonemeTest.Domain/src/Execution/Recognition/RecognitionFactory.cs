/*
 * Builds recognition runs for a phoneme test from a detection result and a recognition
 * configuration. Initialize must come first: it turns the detection's phonemes into a list of
 * logatome types to leave out and a table of hearing thresholds. It stores both, together with the
 * configuration, in fields and returns a Recognition holding the configured defaults.
 * CreateTrainingSequence and CreateTestSequence then read those fields. They expand the training
 * or test template into items with levels, reorder them, and insert or adjust filler items around
 * large level jumps. The result is wrapped with a configured adaptive algorithm in a
 * RecognitionSequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.ModelFramework.ValueRanges;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    /// <summary>
    /// State lives in fields between calls. Each Initialize replaces the configuration and, when a
    /// detection is given, also the remove list and thresholds, so any sequence built afterwards
    /// reflects the most recent call.
    /// </summary>
    public class RecognitionFactory : IRecognitionFactory
    {
        #region Variables

        /// <summary>
        /// One instance serves every offset draw and every shuffle, across all sequences this
        /// factory builds.
        /// </summary>
        private readonly Random _random = new Random();
        private IRecognitionConfiguration _recognitionConfiguration;
        /// <summary>
        /// Per-logatome thresholds plus the lowest and highest threshold over non-fixed-level
        /// phonemes; set together with the remove list.
        /// </summary>
        private DetectionThresholds _detectionThresholds;
        /// <summary>
        /// Logatome types whose phoneme was unknown or inaudible in the detection; no items are
        /// ever created for these types. Stays null until Initialize receives a detection.
        /// </summary>
        private List<LogatomeType> _removeList;

        #endregion

        #region IRecognitionFactory Members

        /// <summary>
        /// Sequences can only be built after a call here with a non-null detection. With a null
        /// detection, the remove list and thresholds keep whatever an earlier call set. On a first
        /// call, EnsureInitialized will therefore throw later, and IsCreationOfTestSequencePossible
        /// comes out false.
        /// </summary>
        public IRecognition Initialize(IDetection detection, IRecognitionConfiguration recognitionConfiguration)
        {
            _recognitionConfiguration = Guard.ArgumentNotNull(recognitionConfiguration, "recognitionConfiguration");

            if (detection != null)
            {
                CreatePhonemeRemoveAndThresholdList(detection);
            }

            // IsCreationOfTestSequencePossible reads the remove list, so it must be computed after
            // the list is rebuilt above.
            var recognition = new Recognition
                {
                    VolumeLevelOffset = 0,
                    LogatomeToLogatomeDelay = recognitionConfiguration.LogatomeToLogatomeDelayDefault,
                    AnswerToNextOutputDelay = recognitionConfiguration.AnswerToNextOutputDelayDefault,
                    NumberOfPresentationsAllowed = recognitionConfiguration.NumberOfPresentationsAllowed,
                    NumberOfLogatomesPerStimulus = recognitionConfiguration.NumberOfLogatomesPerStimulus,
                    IsCreationOfTestSequencePossible = IsSequenceContainingTestStimuli()
                };

            return recognition;
        }

        /// <summary>
        /// Training sequences are always built with isExact false. Returns null when the
        /// configuration has no training part.
        /// </summary>
        public IRecognitionSequence CreateTrainingSequence()
        {
            EnsureInitialized();

            var trainingSequence = CreateRecognitionSequence(true, false);

            return trainingSequence;
        }

        /// <summary>
        /// Full mode maps to exact: isShortTestMode true gives isExact false. Returns null when the
        /// configuration has no test part.
        /// </summary>
        public IRecognitionSequence CreateTestSequence(bool isShortTestMode)
        {
            EnsureInitialized();

            var testSequence = CreateRecognitionSequence(false, !isShortTestMode);

            return testSequence;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks all three fields that sequence building reads; the remove list and thresholds are
        /// only set by Initialize when it receives a detection.
        /// </summary>
        private void EnsureInitialized()
        {
            if (_recognitionConfiguration == null || _removeList == null || _detectionThresholds == null)
            {
                throw new InvalidOperationException("Factory not initialized.");
            }
        }


        /// <summary>
        /// Sorts each detected phoneme into either the remove list or the threshold table. A
        /// phoneme is removed when its audibility is missing, not accepted, or accepted but
        /// inaudible. Otherwise its hearing threshold level goes into the table under its type cast
        /// to LogatomeType, and a duplicate type makes Dictionary.Add throw. Fixed-level phonemes
        /// enter the table but not the global minimum and maximum. Example: non-fixed thresholds 20
        /// and 35 plus a fixed one at 50 give lowest 20 and highest 35.
        /// </summary>
        private void CreatePhonemeRemoveAndThresholdList(IDetection detection)
        {
            // A new list per call, so a repeated Initialize keeps no removals from a previous
            // detection.
            _removeList = new List<LogatomeType>();

            // If no non-fixed audible phoneme exists, these seeds pass through unchanged, so the
            // lowest threshold is Int32.MaxValue and the highest is Int32.MinValue.
            var globalMin = Int32.MaxValue;
            var globalMax = Int32.MinValue;
            var thresholds = new Dictionary<LogatomeType, int>();

            foreach (IPhoneme phoneme in detection.Phonemes)
            {
                if (phoneme.PhonemeAudibility == null || !phoneme.PhonemeAudibility.IsAccepted || //Jump all phonemes that are either unknown ..
                    (phoneme.PhonemeAudibility.IsAccepted && !phoneme.PhonemeAudibility.IsAudible)) //.. or inaudible.
                {
                    _removeList.Add((LogatomeType) (phoneme.PhonemeType));
                }
                else
                {
                    if (!phoneme.IsFixedLevel)
                    {
                        // The cast requires every accepted, audible phoneme to carry an
                        // AudiblePhoneme; any other audibility type throws InvalidCastException.
                        globalMin = Math.Min(((AudiblePhoneme) phoneme.PhonemeAudibility).HearingThresholdLevel, globalMin);
                        globalMax = Math.Max(((AudiblePhoneme) phoneme.PhonemeAudibility).HearingThresholdLevel, globalMax);
                    }

                    thresholds.Add((LogatomeType) phoneme.PhonemeType, ((AudiblePhoneme) phoneme.PhonemeAudibility).HearingThresholdLevel);
                }
            }

            _detectionThresholds = new DetectionThresholds(globalMin, globalMax, thresholds);
        }


        /// <summary>
        /// True as soon as one main (not intro) logatome of the test template is a test stimulus
        /// whose type is not removed. False when there is no test configuration, no remove list, or
        /// no main logatomes.
        /// </summary>
        private bool IsSequenceContainingTestStimuli()
        {
            var isSequenceContainingTestStimuli = false;
            if (_recognitionConfiguration.TestConfiguration != null && _removeList != null)
            {
                IRecognitionSequenceTemplate sequenceTemplate = _recognitionConfiguration.TestConfiguration.SequenceTemplate;

                if (sequenceTemplate.Logatomes != null)
                {
                    foreach (IRecognitionLogatomeInfo logatomeInfo in sequenceTemplate.Logatomes)
                    {
                        if (!_removeList.Contains(logatomeInfo.LogatomeType) && logatomeInfo.ItemType == RecognitionItemType.TestStimulus)
                        {
                            isSequenceContainingTestStimuli = true;
                            break;
                        }
                    }
                }
            }

            return isSequenceContainingTestStimuli;
        }


        /// <summary>
        /// Expands the training or test template into a flat item list. isTraining picks which
        /// template and which random-volume range are used; isExact is only handed to the
        /// algorithm. Intro items keep template order at the front, while main items may be
        /// shuffled. Returns null when the chosen configuration part is missing.
        /// </summary>
        private RecognitionSequence CreateRecognitionSequence(bool isTraining, bool isExact)
        {
            var trainingConfiguration = _recognitionConfiguration.TrainingConfiguration;
            var testConfiguration = _recognitionConfiguration.TestConfiguration;

            if ((isTraining && trainingConfiguration == null) || (!isTraining && testConfiguration == null))
            {
                return null;
            }

            // Randomisation and the algorithm settings come from the test configuration, even for
            // training; a training sequence without a test configuration uses its own.
            bool randomizeSequence = (testConfiguration ?? trainingConfiguration).RandomizeSequence;
            IRecognitionAlgorithmConfiguration algorithmConfiguration = (testConfiguration ?? trainingConfiguration).AlgorithmConfiguration;
            IRecognitionSequenceTemplate sequenceTemplate = isTraining ? trainingConfiguration.SequenceTemplate : testConfiguration.SequenceTemplate;
            // The TestRandom volume range comes from the same configuration part as the template.
            int randomVolumeMinLevel = isTraining ? trainingConfiguration.RandomVolumeMinLevel : testConfiguration.RandomVolumeMinLevel;
            int randomVolumeMaxLevel = isTraining ? trainingConfiguration.RandomVolumeMaxLevel : testConfiguration.RandomVolumeMaxLevel;
            var introItems = new List<IRecognitionItem>();
            var shuffledItems = new List<IRecognitionItem>();
            // The default algorithm is kept when no algorithm settings exist. Otherwise the
            // algorithm receives the settings, the exact flag and the per-logatome thresholds.
            var recognitionAlgorithm = new RecognitionAlgorithm();
            if (algorithmConfiguration != null)
            {
                recognitionAlgorithm = new RecognitionAlgorithm(algorithmConfiguration.InitialStepSize,
                                                                algorithmConfiguration.MinStepSize,
                                                                algorithmConfiguration.StepUpAfterWrongAnswer,
                                                                algorithmConfiguration.StepDownAfterCorrectAnswer,
                                                                algorithmConfiguration.EqualAnswersUntilStepSizeDoubles,
                                                                algorithmConfiguration.NumberOfCorrectAnswersUntilDown,
                                                                algorithmConfiguration.StepDecreaseFactorOnTurningPoint,
                                                                algorithmConfiguration.MaxTrialsPerLogatome,
                                                                algorithmConfiguration.ExactReversalsPerLogatome,
                                                                algorithmConfiguration.ShortReversalsPerLogatome,
                                                                algorithmConfiguration.MaxAtLimit,
                                                                algorithmConfiguration.MaxVolumeLevelDifferenceToLastStimulus,
                                                                isExact,
                                                                _detectionThresholds.Thresholds);
            }

            // recognitionLogatomes collects one entry per base logatome, across both intro and
            // main items.
            var recognitionItems = new List<IRecognitionItem>();
            var recognitionLogatomes = new List<IRecognitionLogatome>();

            //Fill the items with training/test-stimuli
            if (sequenceTemplate != null)
            {
                //Iterate over intro- and mainlogatomes.
                for (int i = 0; i < 2; i++)
                {
                    // Pass 0 reads the intro logatomes and pass 1 the main logatomes; the pass
                    // index later decides which list each item goes to.
                    IReadOnlyCollection<IRecognitionLogatomeInfo> logatomes = sequenceTemplate.IntroLogatomes;
                    if (i == 1)
                    {
                        logatomes = sequenceTemplate.Logatomes;
                    }

                    if (logatomes != null)
                    {
                        foreach (IRecognitionLogatomeInfo logatomeInfo in logatomes)
                        {
                            //Jump all phonemes that are either unknown or inaudible
                            if (!_removeList.Contains(logatomeInfo.LogatomeType))
                            {
                                int randomLevelOffset;
                                // Starting level: the template default, or int.MinValue when there
                                // is none. Types handled by the switch below overwrite it on each
                                // presentation; any other type keeps this value.
                                if (logatomeInfo.LevelInfo.Default == null)
                                {
                                    randomLevelOffset = int.MinValue;
                                }
                                else
                                {
                                    randomLevelOffset = logatomeInfo.LevelInfo.Default.Value;
                                }

                                int offsetRange;
                                // Width of the inclusive random-offset range. Example: an
                                // OffsetInfo range of -5 to 10 gives 15, and the draw below,
                                // Next(16) plus -5, yields -5 through 10.
                                if (logatomeInfo.VolumeLevelType == RecognitionVolumeLevelType.TestRandom)
                                {
                                    offsetRange = randomVolumeMaxLevel - randomVolumeMinLevel;
                                }
                                else
                                {
                                    offsetRange = logatomeInfo.OffsetInfo.Range.MaxValue - logatomeInfo.OffsetInfo.Range.MinValue;
                                }

                                // Built only for its logatome type, which feeds the base-logatome
                                // check after the presentation loop.
                                var initialItem = new RecognitionItem(logatomeInfo.LogatomeType,
                                                                      logatomeInfo.LevelInfo,
                                                                      logatomeInfo.VolumeLevelType,
                                                                      logatomeInfo.ItemType == RecognitionItemType.TestStimulus,
                                                                      0,
                                                                      false,
                                                                      logatomeInfo.NumberOfPresentations);

                                // Test stimuli get one item more than their presentation count.
                                // Example: 2 presentations give 3 items for a test stimulus but 2
                                // for any other item type.
                                int presentationCount = logatomeInfo.ItemType == RecognitionItemType.TestStimulus
                                                            ? logatomeInfo.NumberOfPresentations + 1
                                                            : logatomeInfo.NumberOfPresentations;

                                for (int presentationIndex = 0; presentationIndex < presentationCount; presentationIndex++)
                                {
                                    // Non-Auto items keep the template level info; the Auto case
                                    // replaces it below with a range narrowed around the
                                    // threshold.
                                    IScalarContinuousValueInfo<int> scalarContinuousValueInfo = logatomeInfo.LevelInfo;
                                    int randomOffset;
                                    // An offset is drawn for every presentation, even for types
                                    // whose case ignores it, so each item consumes one random
                                    // number.
                                    if (logatomeInfo.VolumeLevelType == RecognitionVolumeLevelType.TestRandom)
                                    {
                                        randomOffset = _random.Next(offsetRange + 1) + randomVolumeMinLevel;
                                    }
                                    else
                                    {
                                        randomOffset = _random.Next(offsetRange + 1) + logatomeInfo.OffsetInfo.Range.MinValue;
                                    }

                                    switch (logatomeInfo.VolumeLevelType)
                                    {
                                        case RecognitionVolumeLevelType.Auto:
                                            // Auto sets the level to the logatome's threshold plus
                                            // the default offset, or to the bare threshold when
                                            // there is no default. Example: threshold 30, offset
                                            // range -5 to 15 and level range 0 to 40 give an
                                            // allowed range of max(0, 25) to min(40, 45), that is
                                            // 25 to 40.
                                            randomLevelOffset = logatomeInfo.OffsetInfo.Default != null
                                                                    ? _detectionThresholds.Thresholds[logatomeInfo.LogatomeType] +
                                                                      logatomeInfo.OffsetInfo.Default.Value
                                                                    : _detectionThresholds.Thresholds[logatomeInfo.LogatomeType];

                                            int min = Math.Max(logatomeInfo.LevelInfo.Range.MinValue,
                                                               _detectionThresholds.Thresholds[logatomeInfo.LogatomeType] + logatomeInfo.OffsetInfo.Range.MinValue);
                                            int max = Math.Min(logatomeInfo.LevelInfo.Range.MaxValue,
                                                               _detectionThresholds.Thresholds[logatomeInfo.LogatomeType] + logatomeInfo.OffsetInfo.Range.MaxValue);

                                            var range = new Serialization.ModelNode.ScalarContinuousValueRange<int>(min, max);
                                            scalarContinuousValueInfo = new ScalarContinuousValueInfo<int>(range, logatomeInfo.LevelInfo.Default);
                                            break;

                                        case RecognitionVolumeLevelType.TestRelativeToThreshold:
                                        case RecognitionVolumeLevelType.RelativeToThreshold:
                                            // Threshold lookups use the logatome's own type. A
                                            // type that is neither removed nor present in the
                                            // detection has no entry, and the indexer throws
                                            // KeyNotFoundException.
                                            randomLevelOffset = _detectionThresholds.Thresholds[logatomeInfo.LogatomeType] + randomOffset;
                                            break;

                                        case RecognitionVolumeLevelType.RelativeToLowestThreshold:
                                        case RecognitionVolumeLevelType.TestRelativeToLowestThreshold:
                                            // Uses the lowest threshold over non-fixed-level
                                            // phonemes; for example, a lowest threshold of 20 plus
                                            // a drawn offset of 5 gives 25.
                                            randomLevelOffset = _detectionThresholds.LowestThreshold + randomOffset;
                                            break;

                                        case RecognitionVolumeLevelType.RelativeToHighestThreshold:
                                        case RecognitionVolumeLevelType.TestRelativeToHighestThreshold:
                                            randomLevelOffset = _detectionThresholds.HighestThreshold + randomOffset;
                                            break;

                                        case RecognitionVolumeLevelType.TestRandom:
                                        case RecognitionVolumeLevelType.Random:
                                            randomLevelOffset = randomOffset;
                                            break;
                                    }

                                    // Each presentation becomes a separate item that carries the
                                    // template's presentation count.
                                    var item = new RecognitionItem(logatomeInfo.LogatomeType,
                                                                   scalarContinuousValueInfo,
                                                                   logatomeInfo.VolumeLevelType,
                                                                   logatomeInfo.ItemType == RecognitionItemType.TestStimulus,
                                                                   randomLevelOffset,
                                                                   true,
                                                                   logatomeInfo.NumberOfPresentations);

                                    if (i == 0)
                                    {
                                        introItems.Add(item);
                                    }
                                    else
                                    {
                                        shuffledItems.Add(item);
                                    }
                                }

                                bool addLogatome = true;
                                // Entries are keyed by base logatome, so several variants of one
                                // base add only one RecognitionLogatome. The list keeps first-seen
                                // order until the sort at the end.
                                LogatomeType baseLogatome = initialItem.LogatomeType.GetBaseLogatome();

                                foreach (IRecognitionLogatome recognitionLogatome in recognitionLogatomes)
                                {
                                    if (recognitionLogatome.LogatomeType == baseLogatome)
                                    {
                                        addLogatome = false;
                                        break;
                                    }
                                }

                                if (addLogatome)
                                {
                                    recognitionLogatomes.Add(new RecognitionLogatome(baseLogatome));
                                }
                            }
                        }
                    }
                }
            }

            //Shuffle the items so that no phoneme family occurs consecutively.
            if (randomizeSequence)
            {
                // Each item is dropped into a random free slot, retrying until an empty one is
                // hit; the result is a random permutation of the main items.
                var shuffledItemList = new IRecognitionItem[shuffledItems.Count];
                foreach (IRecognitionItem item in shuffledItems)
                {
                    bool foundPlace = false;
                    do
                    {
                        int index = _random.Next(shuffledItems.Count);
                        if (shuffledItemList[index] == null)
                        {
                            shuffledItemList[index] = item;
                            foundPlace = true;
                        }
                    } while (!foundPlace);
                }

                // Repair passes: for any neighbouring pair of the same phoneme family, the second
                // item is swapped with a random position whose item and neighbours belong to
                // another family. Passes repeat until one makes no swap, and stop after at most
                // 101 passes even if such pairs remain.
                bool finished = false;
                int tryCount = 0;
                while (!finished)
                {
                    bool wasSwappedOnce = false;
                    for (int index = 0; index < shuffledItems.Count - 1; index++)
                    {
                        if (shuffledItemList[index].LogatomeType.GetPhonemeFamily() == shuffledItemList[index + 1].LogatomeType.GetPhonemeFamily())
                        {
                            IRecognitionItem itemToSwap = shuffledItemList[index + 1];
                            var familyToSwap = itemToSwap.LogatomeType.GetPhonemeFamily();
                            int attempts = 0;
                            // Once more than 100 times the item count draws have failed, the next
                            // random index is accepted regardless of family, so the search always
                            // ends. For example, with 10 items the 1001st draw is taken as is.
                            int maxAttempts = 100 * shuffledItems.Count;
                            int swapIndex;
                            bool foundSwapPosition;
                            do
                            {
                                attempts++;
                                swapIndex = _random.Next(shuffledItems.Count);
                                // Edge positions have only one neighbour, so only the candidate
                                // and that neighbour are checked.
                                if (swapIndex == 0)
                                {
                                    foundSwapPosition = (shuffledItemList[0].LogatomeType.GetPhonemeFamily() != familyToSwap
                                                         && shuffledItemList[1].LogatomeType.GetPhonemeFamily() != familyToSwap)
                                                        || attempts > maxAttempts;
                                }
                                else if (swapIndex == shuffledItems.Count - 1)
                                {
                                    foundSwapPosition = (shuffledItemList[shuffledItems.Count - 1].LogatomeType.GetPhonemeFamily() != familyToSwap
                                                         && shuffledItemList[shuffledItems.Count - 2].LogatomeType.GetPhonemeFamily() != familyToSwap)
                                                        || attempts > maxAttempts;
                                }
                                else
                                {
                                    foundSwapPosition = (shuffledItemList[swapIndex].LogatomeType.GetPhonemeFamily() != familyToSwap
                                                         && shuffledItemList[swapIndex - 1].LogatomeType.GetPhonemeFamily() != familyToSwap
                                                         && shuffledItemList[swapIndex + 1].LogatomeType.GetPhonemeFamily() != familyToSwap)
                                                        || attempts > maxAttempts;
                                }
                            } while (!foundSwapPosition);

                            // A swap can place a same-family item next to another one elsewhere;
                            // the next pass checks the whole list again.
                            shuffledItemList[index + 1] = shuffledItemList[swapIndex];
                            shuffledItemList[swapIndex] = itemToSwap;
                            wasSwappedOnce = true;
                        }
                    }

                    tryCount++;

                    if (!wasSwappedOnce || tryCount > 100)
                    {
                        finished = true;
                    }
                }

                for (int i = 0; i < shuffledItems.Count; i++)
                {
                    recognitionItems.Add(shuffledItemList[i]);
                }
            }
            else
            {
                // Here recognitionItems and shuffledItems are the same list. The intro and filler
                // inserts below therefore also appear in shuffledItems, which the test-logatome
                // count iterates.
                recognitionItems = shuffledItems;
            }

            // Intro items go to the front in template order, ahead of all main items, and are
            // never shuffled.
            int introIndex = 0;
            foreach (IRecognitionItem item in introItems)
            {
                recognitionItems.Insert(introIndex, item);
                introIndex++;
            }

            // Filler pass: when two neighbours share a phoneme family and their levels differ by
            // more than the configured maximum, a filler is inserted between them at their average
            // level. The filler copies the first non-test item in the list, typed Random, with one
            // more presentation. Example: levels 40 and 60 with a maximum of 10 get a filler at
            // 50. After an insert the scan restarts from the start, and it ends after a full scan
            // with no insert. If there is no non-test item, nothing is inserted.
            bool changedGuard = false;
            do
            {
                for (int i = 0; i < recognitionItems.Count - 1; i++)
                {
                    if (recognitionItems[i].LogatomeType.GetPhonemeFamily() == recognitionItems[i + 1].LogatomeType.GetPhonemeFamily()
                        && Math.Abs(recognitionItems[i].VolumeLevel.Value - recognitionItems[i + 1].VolumeLevel.Value) > algorithmConfiguration.MaxVolumeLevelDifferenceToLastStimulus)
                    {
                        IRecognitionItem guardItem = recognitionItems.FirstOrDefault(item => !item.IsTestItem);
                        // Integer division truncates, so levels 40 and 61 give 50.
                        int guardLevel = (recognitionItems[i].VolumeLevel.Value + recognitionItems[i + 1].VolumeLevel.Value) / 2;

                        if (guardItem != null)
                        {
                            var recognitionItem = new RecognitionItem(guardItem.LogatomeType,
                                                                      guardItem.LevelInfo,
                                                                      RecognitionVolumeLevelType.Random,
                                                                      false,
                                                                      guardLevel,
                                                                      true,
                                                                      guardItem.NumOfPresentations + 1);

                            recognitionItems.Insert(i + 1, recognitionItem);
                            changedGuard = true;
                            break;
                        }
                    }

                    changedGuard = false;
                }
            } while (changedGuard);

            // Smoothing pass over interior non-test items: an item more than twice the maximum
            // difference away from either neighbour is reset to the neighbours' average. Example:
            // with a maximum of 10, neighbours 30 and 50 and an item at 80, the gap 80 minus 30 is
            // 50, above 20, so the item becomes 40. Levels change in place from left to right, so
            // a changed level already counts when its right neighbour is checked. The first and
            // last items are never changed.
            for (int index = 1; index < recognitionItems.Count - 1; index++)
            {
                if (!recognitionItems[index].IsTestItem)
                {
                    if (Math.Abs(recognitionItems[index].VolumeLevel.Value - recognitionItems[index - 1].VolumeLevel.Value) <= algorithmConfiguration.MaxVolumeLevelDifferenceToLastStimulus * 2
                        && Math.Abs(recognitionItems[index].VolumeLevel.Value - recognitionItems[index + 1].VolumeLevel.Value) <= algorithmConfiguration.MaxVolumeLevelDifferenceToLastStimulus * 2)
                    {
                        continue;
                    }

                    int newOffsetToChange = (recognitionItems[index - 1].VolumeLevel.Value + recognitionItems[index + 1].VolumeLevel.Value) / 2;

                    recognitionItems[index].VolumeLevel = newOffsetToChange;
                }
            }

            //Get the number of test-logatomes for the algorithm to calculate the percentage of correct answers
            var differentTestLogatomes = new List<LogatomeType>();

            // Counts distinct exact logatome types among test items, not base logatomes.
            foreach (IRecognitionItem item in shuffledItems)
            {
                if (item.IsTestItem && !differentTestLogatomes.Contains(item.LogatomeType))
                {
                    differentTestLogatomes.Add(item.LogatomeType);
                }
            }

            recognitionAlgorithm.SetNumberOfTestLogatomes(differentTestLogatomes.Count);
            // Sorted with LogatomeType.CompareTo, so the logatome order does not depend on
            // template order.
            recognitionLogatomes.Sort((x, y) => x.LogatomeType.CompareTo(y.LogatomeType));

            // Without algorithm settings, the sequence gets zero stimuli for the result and no
            // turning-point result.
            var recognitionSequence = new RecognitionSequence(recognitionAlgorithm,
                                                              recognitionLogatomes,
                                                              recognitionItems,
                                                              algorithmConfiguration != null ? algorithmConfiguration.NumberOfStimuliForResult : 0,
                                                              algorithmConfiguration != null && algorithmConfiguration.UseTurningPointsForResult);

            return recognitionSequence;
        }

        #endregion
    }
}
