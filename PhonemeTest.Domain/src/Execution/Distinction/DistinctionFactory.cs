namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Norlebex.Core;
    using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
    using Norlebex.PhonemeTest.Domain.Execution.Detection;

    /// <summary>
    ///  Factory class to create and initialize the distinction test
    /// </summary>
    public class DistinctionFactory : IDistinctionFactory
    {
        readonly Random _random = new Random();
        private IDistinctionConfiguration _distinctionConfiguration;
        private IList<IPhoneme> _phonemes;
        private int _lowestThreshold;

        #region Implementation of IDistinctionFactory

        /// <summary>
        /// method initialize the Distinction test
        /// </summary>
        /// <param name="detection">the detection test</param>
        /// <param name="phonemesToBeTestedInDistinction">the phoneme list</param>
        /// <param name="distinctionConfiguration">the configuration of the Test</param>
        /// <returns>the distinction test</returns>
        public IDistinction Initialize(IDetection detection, IList<IPhoneme> phonemesToBeTestedInDistinction, IDistinctionConfiguration distinctionConfiguration)
        {
            detection.ArgumentNotNull("detection");
            phonemesToBeTestedInDistinction.ArgumentNotNull("phonemesToBeTestedInDistinction");
            distinctionConfiguration.ArgumentNotNull("distinctionConfiguration");

            _distinctionConfiguration = distinctionConfiguration;
            _phonemes = phonemesToBeTestedInDistinction;

            _lowestThreshold = GetLowestThreshold(detection);

            var distinction = new Distinction(InitializeSequences())
                                {
                                   OutputToNextOutputDelay = distinctionConfiguration.OutputToNextOutputDelayDefault,
                                   DifficultyLevel = distinctionConfiguration.DifficultyLevelDefault,
                                   VolumeLevelOffset = 0,
                                   NumberOfPresentationsAllowed = distinctionConfiguration.NumberOfPresentationsAllowed
                                };

            return distinction;
        }

        /// <summary>
        /// Method to create a distinction test sequence from old one
        /// That means, that the sequence with the same phonemes is regenerate, due to phoneme could be adapted in distinction
        /// </summary>
        /// <param name="distinction">the distinction test</param>
        /// <param name="carrierPhonemeType">the type of the carrier phoneme</param>
        /// <param name="testPhonemeType">the type of the test phoneme</param>
        /// <returns>the new distinction sequence</returns>
        public IDistinctionSequence InitializeTestSequence(IDistinction distinction, PhonemeType carrierPhonemeType, PhonemeType testPhonemeType)
        {
            IDistinctionSequence modSequence = null;
            int i=0, modIndex = 0;
            foreach (var sequence in distinction.Sequences)
            {
                if (sequence.TestPhoneme == testPhonemeType && sequence.CarrierPhoneme == carrierPhonemeType)
                {
                    modSequence = sequence;
                    modIndex = i;
                    break;
                }
                i++;
            }

            if (modSequence != null)
            {
                distinction.Sequences.Remove(modSequence);
                distinction.Sequences.Insert(modIndex,  RecreateSequence(modSequence)); 
            }

            return distinction.Sequences[modIndex];
        }

        public IDistinctionSequence InitializeTrainingSequence(IDistinction distinction, PhonemeType carrierPhonemeType, PhonemeType testPhonemeType)
        {
            int i = 0, modIndex = 0;

            foreach (var sequence in distinction.Sequences)
            {
                if (sequence.TestPhoneme == testPhonemeType && sequence.CarrierPhoneme == carrierPhonemeType)
                {
                    foreach (var distinctionItem in sequence.Training.Items)
                    {
                        distinctionItem.ResetUserReaction();
                    }
                    modIndex = i;
                    break;
                }
                i++;
            }
            return distinction.Sequences[modIndex];

        }

        #endregion

        /// <summary>
        /// Create the items for a distinction test
        /// </summary>
        /// <param name="carrierPhonemeType">Type of the carrier phoneme</param>
        /// <param name="testPhonemeType">Type of the test phoneme</param>
        /// <param name="template">template</param>
        /// <returns>the Distinction Items</returns>
        private IEnumerable<IDistinctionItem> CreateDistinctionItems(PhonemeType carrierPhonemeType, PhonemeType testPhonemeType, IDistinctionItemsTemplate template)
        {
            IEnumerable<IDistinctionItem> items = Enumerable.Empty<IDistinctionItem>();

            var carrierPhoneme = _phonemes.Where(phoneme => phoneme.PhonemeType == carrierPhonemeType).FirstOrDefault();
            var testPhoneme = _phonemes.Where(phoneme => phoneme.PhonemeType == testPhonemeType).FirstOrDefault();

            if(carrierPhoneme != null && testPhoneme != null)
            {
                var carrierPhonemeAudibility = carrierPhoneme.PhonemeAudibility as AudiblePhoneme;
                var testPhonemeAudibility = testPhoneme.PhonemeAudibility as AudiblePhoneme;

                if(carrierPhonemeAudibility != null && testPhonemeAudibility != null && carrierPhonemeAudibility.IsAccepted
                    && testPhonemeAudibility.IsAccepted)
                {
                    items = this.CreateDistinctionItems(carrierPhoneme, testPhoneme, template, carrierPhonemeAudibility.HearingThresholdLevel, testPhonemeAudibility.HearingThresholdLevel);
                }


            }
            
            return items;
        }

        private IEnumerable<IDistinctionItem> CreateDistinctionItems( IPhoneme carrierPhoneme, IPhoneme testPhoneme, IDistinctionItemsTemplate template, int carrierThreshold, int testThreshold)
        {

            var items = new List<IDistinctionItem>();

            int levelOffset, level;

            #region Carrier phoneme presentations of the (intro) sequence
            for (int i = 0; i < template.CarrierPhonemeIntroLength; i++)
            {
                levelOffset = _random.Next(template.CarrierPhonemeLevelOffsetRange.MaxValue - template.CarrierPhonemeLevelOffsetRange.MinValue + 1) 
                    + template.CarrierPhonemeLevelOffsetRange.MinValue;

                level = GetLimitedLevel(carrierThreshold + levelOffset, carrierPhoneme.LevelInfo.Range.MinValue, carrierPhoneme.LevelInfo.Range.MaxValue);

#if DEBUG
                Debug.WriteLine((carrierPhoneme.PhonemeType + "(" + level + "dB); "));
#endif

                items.Add(new DistinctionItem(carrierPhoneme.PhonemeType, level));
            }
            #endregion

            #region Carrier and test phoneme presentations of the (actual distinction) sequence

            bool[] sequence = new bool[template.CarrierPhonemePresentations + 1];
            sequence[0] = true; // avoid test phoneme in the first intro-trial
            var testPhonemePosition = -template.TestPhonemeMinimalSpacing; //Just some value that will not matter at start

            //Iterate over all sequences
            for (int j = 0; j < template.NumberOfSequencePresentation; j++)
            {

                //Check if all positions already defined
                for (int i = 0; i < template.CarrierPhonemePresentations + 1; i++)
                {

                    if (!sequence[i])
                    {
                        break;
                    }

                    if (i == template.CarrierPhonemePresentations)
                    {
                        for (int k = 0; k < template.CarrierPhonemePresentations + 1; k++)
                        {
                            sequence[k] = false;
                        }
                    }
                }

                //The position for the test phoneme
                var position = template.TestPhonemePosition;

                //If we want to randomize the sequence
                if (template.RandomizeSequence)
                {

                    position = (ushort)_random.Next(template.CarrierPhonemePresentations + 1);

                    if (template.TestPhonemeMinimalSpacing > position + template.CarrierPhonemePresentations - testPhonemePosition)
                    {
                        position += (ushort)(template.TestPhonemeMinimalSpacing - (position + template.CarrierPhonemePresentations - testPhonemePosition));
                    }

                    while (sequence[position])
                    {
                        position = (ushort)_random.Next(template.CarrierPhonemePresentations + 1);

                    }

                    sequence[position] = true;
                }

                for (int i = 0; i < template.CarrierPhonemePresentations + 1; i++)
                {

                    PhonemeType type;
                    int newLevel;

                    if (position == i)
                    {
                        type = testPhoneme.PhonemeType;

                        levelOffset = _random.Next(template.TestPhonemeLevelOffsetRange.MaxValue - template.TestPhonemeLevelOffsetRange.MinValue + 1)
                            + template.TestPhonemeLevelOffsetRange.MinValue;

                        newLevel = GetLimitedLevel(testThreshold + levelOffset, testPhoneme.LevelInfo.Range.MinValue, testPhoneme.LevelInfo.Range.MaxValue);
                    }
                    else
                    {
                        type = carrierPhoneme.PhonemeType;
                        
                        levelOffset = _random.Next(template.CarrierPhonemeLevelOffsetRange.MaxValue - template.CarrierPhonemeLevelOffsetRange.MinValue + 1)
                            + template.CarrierPhonemeLevelOffsetRange.MinValue;

                        newLevel = GetLimitedLevel(carrierThreshold + levelOffset, carrierPhoneme.LevelInfo.Range.MinValue, carrierPhoneme.LevelInfo.Range.MaxValue);
                    }

#if DEBUG
                    Debug.Write((type + "(" + newLevel + "dB); "));
#endif
                    items.Add(new DistinctionItem(type, newLevel));
                }


                testPhonemePosition = position;

#if DEBUG
                Debug.Write(")");
#endif
            }
            #endregion



            return items;

        }

        private List<IDistinctionSequence> InitializeSequences()
        {
            var newSequences = new List<IDistinctionSequence>();

            if (_distinctionConfiguration.SequenceTemplates != null)
            {
                foreach (var sequence in _distinctionConfiguration.SequenceTemplates)
                {

                    var trainingItemTemplate = sequence.TrainingItemsTemplate;
                    var testItemTemplate = sequence.TestItemsTemplate;

                    var newTrainingItems = CreateDistinctionItems(sequence.CarrierPhoneme, sequence.TestPhoneme, trainingItemTemplate);
                    var newTestItems = CreateDistinctionItems(sequence.CarrierPhoneme, sequence.TestPhoneme, testItemTemplate);

                    if(newTestItems != null && newTrainingItems != null && newTrainingItems.Count() > 0 && newTestItems.Count() > 0)
                    {
                        newSequences.Add(new DistinctionSequence(
                                sequence.CarrierPhoneme, 
                                sequence.TestPhoneme, 
                                testItemTemplate.CarrierPhonemePresentations + 1, 
                                testItemTemplate.NumberOfCorrectAnswersForFastAbort,
                                newTrainingItems, 
                                newTestItems, 
                                sequence.IsStartSequence, 
                                sequence.StartSequenceCriteria));
                    }
                }
            }
            
            return newSequences; 
        }



        private IDistinctionSequence RecreateSequence(IDistinctionSequence modSequence)
        {
            if (_distinctionConfiguration.SequenceTemplates != null)
            {

                foreach (var sequence in _distinctionConfiguration.SequenceTemplates)
                {

                    if (sequence.CarrierPhoneme == modSequence.CarrierPhoneme && sequence.TestPhoneme == modSequence.TestPhoneme)
                    {

                        var trainingItemTemplate = sequence.TrainingItemsTemplate;
                        var testItemTemplate = sequence.TestItemsTemplate;

                        var newTrainingItems = CreateDistinctionItems(sequence.CarrierPhoneme, sequence.TestPhoneme, trainingItemTemplate);
                        var newTestItems = CreateDistinctionItems(sequence.CarrierPhoneme, sequence.TestPhoneme, testItemTemplate);
                      
                        if(newTestItems != null && newTrainingItems != null && newTrainingItems.Count() > 0 && newTestItems.Count() > 0)
                        {
                            return new DistinctionSequence(
                                sequence.CarrierPhoneme, 
                                sequence.TestPhoneme, 
                                testItemTemplate.CarrierPhonemePresentations + 1,
                                testItemTemplate.NumberOfCorrectAnswersForFastAbort,
                                newTrainingItems, 
                                newTestItems, 
                                sequence.IsStartSequence, 
                                sequence.StartSequenceCriteria);
                        }

                    }
                

                }

            }

            //Only if template not found in configuration   or MinMax items are empty
            return modSequence;

        }

        private int GetLowestThreshold(IDetection detection)
        {
            int lowest = Int32.MaxValue;

            foreach (var phoneme in detection.Phonemes)
            {
                if (phoneme.PhonemeAudibility != null && phoneme.PhonemeAudibility.IsAccepted &&
                    phoneme.PhonemeAudibility.IsAudible && !phoneme.IsFixedLevel)
                {
                        var threshold = (phoneme.PhonemeAudibility as AudiblePhoneme).HearingThresholdLevel;
                        lowest = Math.Min(threshold, lowest);
                }
            }

            return lowest;
        }

        private int GetLimitedLevel(int level, int minLevel, int maxLevel)
        {

            var limitedLevel = Math.Min(level, maxLevel);
            limitedLevel = Math.Max(limitedLevel, minLevel);
            return limitedLevel;

        }
    }
}
