/*
 * Builds the recognition section of the export: one measurement per tested logatome plus a sparse
 * confusion matrix. Build requires the recognition data, its test sequence and its preview
 * results. Each measurement takes its termination reason from the logatome's last trial and its
 * threshold from the preview results, shifted by the detection SPL offset. Confusion entries count
 * user reactions that named the wrong logatome.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Norlebex.Core;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
    internal class RecognitionXmlBuilder
    {
        private readonly ISession _session;

        public RecognitionXmlBuilder(ISession session)
        {
            _session = Guard.ArgumentNotNull(session, "session");
        }

        public RecognitionTestType Build()
        {
            // If any of the three is null the result is null, so the section is left out rather
            // than partly filled.
            if (_session.Recognition == null || _session.Recognition.TestSequence == null ||
                _session.Recognition.ResultPreviewItems == null)
            {
                return null;
            }

            return new RecognitionTestType
            {
                Measurement = CreateRecognitionMeasurements(),
                ConfusionMatrixEntry = CreateConfusionMatrixEntries()
            };
        }


        private RecognitionMeasurementType[] CreateRecognitionMeasurements()
        {
            // Only items presented at one of the test level types count. Distinct keeps one
            // measurement per logatome, in order of first appearance.
            return _session.Recognition.TestSequence.RecognitionItems
                .Where(item =>
                       item.LevelType == RecognitionVolumeLevelType.Auto ||
                       item.LevelType == RecognitionVolumeLevelType.TestFixed ||
                       item.LevelType == RecognitionVolumeLevelType.TestRelativeToLowestThreshold ||
                       item.LevelType == RecognitionVolumeLevelType.TestRelativeToThreshold ||
                       item.LevelType == RecognitionVolumeLevelType.TestRelativeToHighestThreshold ||
                       item.LevelType == RecognitionVolumeLevelType.TestRandom).Select(item => item.LogatomeType)
                .Distinct()
                .Select(CreateRecognitionMeasurement)
                .ToArray();
        }

        private RecognitionMeasurementType CreateRecognitionMeasurement(LogatomeType logatome)
        {
            // The last of these trials supplies the termination reason; Last throws
            // InvalidOperationException if the logatome has no trials.
            var trials = _session.Recognition.TestSequence.GetTrials(false, false, logatome);

            return new RecognitionMeasurementType
                {
                    Logatom = ExportConverter.ConvertLogatome(logatome),
                    Termination = ExportConverter.ConvertLogatomeRecognitionTerminationType(trials.Last().TerminationReason),
                    ThresholdSpl = GetThresholdSpl(logatome)
                };
        }

        /// <summary>
        /// If no preview item matches the logatome, FirstOrDefault yields 0 instead of a computed
        /// level.
        /// </summary>
        private int GetThresholdSpl(LogatomeType logatome)
        {
            return
                _session.Recognition.ResultPreviewItems.Where(item => item.Type == logatome)
                    .Select(item => GetSplVolumeLevel(item.Type, item.Threshold))
                        .FirstOrDefault();
        }

        /// <summary>
        /// Detection phonemes are matched to the logatome by numeric enum value, so the two enums
        /// must line up by number; with no match the offset is 0. Example: a threshold of 40 with
        /// an offset of 6 gives 46.
        /// </summary>
        private int GetSplVolumeLevel(LogatomeType type, int level)
        {
            var splOffset =
                _session.Detection.Phonemes.Where(item => (int)item.PhonemeType == (int)type).Select(item => item.LevelSplOffset)
                    .FirstOrDefault();

            return level + splOffset;
        }

        /// <summary>
        /// Items are grouped first by the presented logatome, which becomes the row, then by the
        /// logatome the user answered, which becomes the column. Each pair becomes one entry whose
        /// Value is its count, so pairs never confused produce no entry. Example: X answered as Y
        /// twice and as Z once gives two entries, valued 2 and 1.
        /// </summary>
        private ConfusionMatrixEntryType[] CreateConfusionMatrixEntries()
        {
            var confusions = new List<ConfusionMatrixEntryType>();

            var confusionsGroup =
                _session.Recognition.TestSequence.RecognitionItems
                    .Where(IsConfusion)
                    .GroupBy(item => item.LogatomeType);

            foreach (var group in confusionsGroup)
            {
                var confusionGroup = group.GroupBy(items => items.UserReaction.LogatomeType);

                foreach (var confusion in confusionGroup)
                {
                    confusions.Add(new ConfusionMatrixEntryType
                        {
                            Row = ExportConverter.ConvertLogatome(@group.Key),
                            Column =
                                (LogatomType)(confusion.Key.HasValue ? ExportConverter.ConvertLogatome(confusion.Key.Value) : 0),
                            Value = confusion.Count()
                        });
                }
            }
            return confusions.ToArray();
        }

        /// <summary>
        /// A correct answer or no answer is not a confusion. Only a reaction whose logatome differs
        /// from the presented one counts, including a reaction with no logatome.
        /// </summary>
        private static bool IsConfusion(IRecognitionItem item)
        {
            return item.UserReaction != null && item.LogatomeType != item.UserReaction.LogatomeType;
        }
    }
}
