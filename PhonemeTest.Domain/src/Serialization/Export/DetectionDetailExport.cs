/*
 * Writes the Detection part of a test-result export as rows of cells through the base class's
 * Writer, reading everything from Session.Session.Detection. Export is the only entry point: it
 * writes a status row, then the per-phoneme threshold table and the lowest/highest threshold
 * summary. Only when constructed as an internal installation does it add a per-phoneme action log
 * and a presentation history built from the test sequence. Every numeric cell is formatted with
 * invariant culture, and SPL values are derived by adding a phoneme's LevelSplOffset to its level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
    public class DetectionDetailExport : TestResultExportBase
    {
        #region fields

        /// <summary>
        /// Set once from the constructor and read only by Export to decide whether the action log
        /// and history sections are written.
        /// </summary>
        private readonly bool _isInternalVersion;

        #endregion

        #region .ctor

        public DetectionDetailExport(ISessionEnvelope session, IExportWriter writer, bool isInternalInstallation)
            : base(session, writer)
        {
            // The null check runs after the base constructor has already received session, so it
            // guards this class's later use of Session.
            Guard.ArgumentNotNull(session, "session");
            _isInternalVersion = isInternalInstallation;
        }

        #endregion

        #region public methods

        public void Export()
        {
            Writer.WriteSection("Detection".ToUpperInvariant());

            // Every later writer dereferences Detection without checking it, so this early return
            // is what keeps a session without detection data from failing partway through the
            // export.
            if (Session.Session.Detection == null)
            {
                Writer.WriteCell("No Detection test data available.");
                Writer.NewRow();

                return;
            }

            Writer.WriteCell("Automated");
            // TRUE means a test sequence was recorded; the action log and history depend on that
            // same sequence and print n/a when it is absent.
            Writer.WriteCell(Session.Session.Detection.TestSequence == null ? "FALSE" : "TRUE");
            Writer.NewRow();
            Writer.NewRow();

            WriteHeader();
            WriteThresholds();
            WriteMinMaxThresholds();

            if (_isInternalVersion)
            {
                Writer.NewRow();
                WriteActionLog();
                Writer.NewRow();
                WriteHistory();
                Writer.NewRow();
            }
        }

        #endregion

        #region p[rivate methods

        /// <summary>
        /// Only phonemes that are not fixed level and whose audibility is both accepted and audible
        /// contribute; for example thresholds 20, 35 and 10 give a lowest of 10 and a highest of
        /// 35, and with no qualifying phoneme both cells read n/a.
        /// </summary>
        private void WriteMinMaxThresholds()
        {
            ISession session = Session.Session;

            int? min = null;
            int? max = null;

            foreach (IPhoneme phoneme in session.Detection.Phonemes)
            {
                if (phoneme.IsFixedLevel || !phoneme.PhonemeAudibility.IsAccepted || !phoneme.PhonemeAudibility.IsAudible)
                    continue;

                // The cast relies on IsAudible being true, which the filter above has just
                // checked.
                int check = ((IAudiblePhoneme)phoneme.PhonemeAudibility).HearingThresholdLevel;

                if (!min.HasValue || min.Value > check)
                    min = check;

                if (!max.HasValue || max.Value < check)
                    max = check;
            }

            Writer.NewRow();
            Writer.WriteCell("Lowest Threshold Level");
            Writer.WriteCell(min.HasValue ? min.Value.ToInvariantString() : "n/a");

            Writer.NewRow();
            Writer.WriteCell("Highest Threshold Level");
            Writer.WriteCell(max.HasValue ? max.Value.ToInvariantString() : "n/a");

            Writer.NewRow();
        }

        private void WriteHeader()
        {
            Writer.WriteSection("Detection Thresholds");

            WriteHeaderCells(
                "Number",
                "Phoneme",
                "Min Level",
                "Max Level",
                "Default Level",
                "Threshold Level",
                "Threshold Level SPL",
                "Offset SPL"
            );
        }

        private void WriteThresholds()
        {
            ISession session = Session.Session;

            // Rows are numbered from 1 in the order the Phonemes collection yields them.
            IPhoneme[] phonemes = session.Detection.Phonemes.ToArray();

            for (int i = 0; i < phonemes.Length; i++)
            {
                IPhoneme phoneme = phonemes[i];

                Writer.WriteCell((i + 1).ToInvariantString());
                Writer.WriteCell(phoneme.PhonemeType.ToString());
                Writer.WriteCell(phoneme.LevelInfo.Range.MinValue.ToInvariantString());
                Writer.WriteCell(phoneme.LevelInfo.Range.MaxValue.ToInvariantString());
                Writer.WriteCell(phoneme.LevelInfo.Default.HasValue
                    ? phoneme.LevelInfo.Default.Value.ToInvariantString()
                    : "n/a"
                );
                // Fixed-level phonemes show n/a in both threshold columns; the others go through
                // GetPhonemeAudibility, first as the plain level and then shifted by the SPL
                // offset.
                Writer.WriteCell(!phoneme.IsFixedLevel ? GetPhonemeAudibility(phoneme, false) : "n/a");
                Writer.WriteCell(!phoneme.IsFixedLevel ? GetPhonemeAudibility(phoneme, true) : "n/a");
                Writer.WriteCell(phoneme.LevelSplOffset);
                Writer.NewRow();
            }
        }

        private void WriteActionLog()
        {
            ISession session = Session.Session;
            IDetection detection = session.Detection;

            // Without a sequence the whole log collapses to a section and an n/a line.
            if (detection.TestSequence == null)
            {
                Writer.WriteSection("Action Log");
                Writer.WriteSection("n/a");
                return;
            }

            // Items are grouped by runs of the same phoneme type: each time a non-Empty type
            // differs from the previous one, a new sub-section and header start and the trial
            // counter resets. Empty items never start a group, so they are logged under whichever
            // phoneme group is current and are written as mute.
            IDetectionItem[] detectionItems = detection.TestSequence.DetectionItems.ToArray();

            PhonemeType last = PhonemeType.Empty;
            int trial = 0;

            for (int i = 0; i < detectionItems.Length; i++)
            {
                IDetectionItem detectionItem = detectionItems[i];

                if (detectionItem.PhonemeType != PhonemeType.Empty && last != detectionItem.PhonemeType)
                {
                    last = detectionItem.PhonemeType;
                    trial = 0;
                    Writer.NewRow();
                    Writer.WriteSection("Action Log Phoneme " + last);

                    WriteHeaderCells(
                        "Number",
                        "Phoneme",
                        "Level SPL",
                        "Repetitions",
                        "Response",
                        "Reaction Time",
                        "dB (A)"
                    );
                }

                // Items without a user reaction are skipped entirely and do not consume a trial
                // number.
                if (detectionItem.UserReaction != null)
                {
                    trial++;
                    Writer.WriteCell(trial.ToInvariantString());
                    if (detectionItem.PhonemeType == PhonemeType.Empty)
                        Writer.WriteCell("mute");
                    else
                        Writer.WriteCell(detectionItem.PhonemeType);

                    // Level SPL is the offset of the first phoneme with the same type plus the
                    // item's volume level, e.g. offset 12 and volume 30 give 42; if no phoneme
                    // matches, FirstOrDefault supplies the offset type's default value.
                    Writer.WriteCell(detectionItem.VolumeLevel.HasValue
                        ? (session.Detection.Phonemes.Where(item => item.PhonemeType == detectionItem.PhonemeType)
                            .Select(item => item.LevelSplOffset)
                            .FirstOrDefault() + detectionItem.VolumeLevel.Value).ToInvariantString()
                        : "n/a");

                    if (detectionItem.UserReaction != null)
                    {
                        // The Repetitions column counts presentations beyond the first, so 3
                        // presentations are written as 2.
                        Writer.WriteCell((detectionItem.UserReaction.PresentationsCount - 1).ToInvariantString());
                        Writer.WriteCell((detectionItem.UserReaction.IsDetected ? 1 : 0).ToInvariantString());
                        Writer.WriteCell(detectionItem.UserReaction.ReactionDelay.ToInvariantString());
                    }
                    else
                    {
                        Writer.WriteEmptyCells(3);
                    }

                    // The dB (A) column repeats the raw volume level without the SPL offset.
                    Writer.WriteCell(detectionItem.VolumeLevel.HasValue
                        ? detectionItem.VolumeLevel.Value.ToInvariantString()
                        : "n/a"
                    );
                    Writer.NewRow();
                }
            }
        }

        private void WriteHistory()
        {
            Writer.WriteSection("History");

            IDetection detection = Session.Session.Detection;
            if (detection == null)
            {
                Writer.WriteSection("n/a");
                return;
            }

            IDetectionSequence sequence = detection.TestSequence;
            if (sequence == null)
            {
                Writer.WriteSection("n/a");
                return;
            }

            Writer.WriteCell("Number");
            Writer.WriteCell("Script Items");
            Writer.WriteCell("Phoneme");

            // The number of level columns is the largest trial count over all phoneme types, so
            // every row fits under the header.
            int max = GetMaxPresentations();

            for (int i = 1; i <= max; i++)
            {
                Writer.WriteCell(Format.Invariant("History {0} Level SPL", i));
            }

            Writer.NewRow();

            // Each type name, including Empty, is parsed into PhonemeFrequencyOrder by name, so
            // every type present in the sequence must also be a name of that enum or Enum.Parse
            // throws ArgumentException; the list is then ordered by that enum's values.
            List<PhonemeType> phonemeTypes =
                detection.TestSequence.DetectionItems.Select(item => item.PhonemeType).Distinct().ToList();

            phonemeTypes.Sort(
                (x, y) =>
                {
                    return
                        ((PhonemeTypeExtensions.PhonemeFrequencyOrder)
                            Enum.Parse(typeof (PhonemeTypeExtensions.PhonemeFrequencyOrder), x.ToString()))
                            .CompareTo(
                                (PhonemeTypeExtensions.PhonemeFrequencyOrder)
                                    Enum.Parse(typeof (PhonemeTypeExtensions.PhonemeFrequencyOrder),
                                        y.ToString())
                            );
                }
            );

            for (int p = 0; p < phonemeTypes.Count; p++)
            {
                PhonemeType type = phonemeTypes[p];

                // Empty is skipped only after sorting, and the Number cell uses the sorted
                // position, so a skipped Empty entry still consumes a number.
                if (type == PhonemeType.Empty)
                    continue;

                ISession session = Session.Session;

                IEnumerable<IDetectionItem> list = sequence.GetTrials(false, true, type);

                Writer.WriteCell((p + 1).ToInvariantString());
                Writer.WriteCell(list.Count().ToInvariantString());
                Writer.WriteCell(type.ToString());

                if (list != null)
                {
                    foreach (IDetectionItem item in list)
                    {
                        // Unlike the action log, a missing volume level is written here as 0
                        // rather than n/a.
                        Writer.WriteCell(item.VolumeLevel.HasValue
                            ? (session.Detection.Phonemes.Where(i => i.PhonemeType == item.PhonemeType)
                                .Select(i => i.LevelSplOffset).FirstOrDefault() + item.VolumeLevel.Value
                                ).ToInvariantString()
                            : 0.ToInvariantString()
                            );
                    }
                }

                Writer.NewRow();
            }
        }

        /// <summary>
        /// Returns the cell text for a threshold column: n/a when not accepted, the hearing
        /// threshold level when audible, otherwise the top of the level range prefixed with &gt;.
        /// For a range maximum of 80 and offset 5, an inaudible phoneme shows &gt;80 and, with
        /// isSpl, &gt;85.
        /// </summary>
        private static object GetPhonemeAudibility(IPhoneme phoneme, bool isSpl)
        {
            if (!phoneme.PhonemeAudibility.IsAccepted)
                return "n/a";

            if (phoneme.PhonemeAudibility.IsAudible)
                return isSpl
                    ? (((IAudiblePhoneme)phoneme.PhonemeAudibility).HearingThresholdLevel + phoneme.LevelSplOffset).ToInvariantString()
                    : ((IAudiblePhoneme)phoneme.PhonemeAudibility).HearingThresholdLevel.ToInvariantString();

            return isSpl
                ? Format.Invariant(">{0}", (phoneme.LevelInfo.Range.MaxValue + phoneme.LevelSplOffset).ToInvariantString())
                : Format.Invariant(">{0}", phoneme.LevelInfo.Range.MaxValue.ToInvariantString());
        }

        /// <summary>
        /// Returns 0 when there is no detection or no test sequence, which leaves the history
        /// header with no level columns.
        /// </summary>
        private int GetMaxPresentations()
        {
            int max = 0;

            IDetection detection = Session.Session.Detection;
            if (detection != null)
            {
                IDetectionSequence sequence = detection.TestSequence;
                if (sequence != null)
                {
                    IEnumerable<PhonemeType> types = sequence.DetectionItems.Select(item => item.PhonemeType).Distinct();

                    foreach (PhonemeType item in types)
                    {
                        // Counts use GetTrials with both flags false, while WriteHistory fills
                        // rows with GetTrials(false, true, type).
                        max = Math.Max(sequence.GetTrials(false, false, item).Count(), max);
                    }
                }
            }

            return max;
        }

        #endregion
    }
}
