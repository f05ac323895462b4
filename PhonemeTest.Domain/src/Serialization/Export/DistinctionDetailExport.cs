/*
 * Writes the Distinction part of a session export: a section heading, then either a single "no
 * data" row or a summary table of every test sequence, followed, only when the internal flag is
 * set, by a per-item action log for each completed sequence. Export is the only entry point and
 * runs the emptiness checks that WriteSummary and WriteDetails rely on, since neither re-checks
 * that Distinction and Sequences are non-null. Both tables turn stored volume levels into SPL
 * values through GetSplVolumeLevel, which adds the per-phoneme offset found in the session's
 * Detection results.
 */
using System;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
    public class DistinctionDetailExport : TestResultExportBase
    {
        /// <summary>
        /// Decides whether Export appends the per-item action logs after the summary table.
        /// </summary>
        private readonly bool _isInternalVersion;

        public DistinctionDetailExport(ISessionEnvelope session, IExportWriter writer, bool isInternalInstallation)
            : base(session, writer)
        {
            // The writer argument is only passed on to the base class and is not checked here.
            Guard.ArgumentNotNull(session, "session");
            this._isInternalVersion = isInternalInstallation;
        }

        public void Export()
        {
            var testSession = this.Session.Session;

            this.Writer.WriteSection("Distinction".ToUpperInvariant());
            this.Writer.NewRow();

            // A missing Distinction result, a null sequence list and an empty list all produce the
            // same message row.
            if (testSession.Distinction == null || testSession.Distinction.Sequences == null || testSession.Distinction.Sequences.Count == 0)
            {
                this.Writer.WriteCell("No Distinction test data available.");
                this.Writer.NewRow();

                return;
            }

            // The message is also written when sequences exist but none is completed, because the
            // summary would then hold only "n/a" rows.
            var isAnySequenceCompleted = false;

            foreach (var sequence in testSession.Distinction.Sequences)
            {
                if (sequence.IsCompleted)
                {
                    isAnySequenceCompleted = true;
                }
            }

            if (!isAnySequenceCompleted)
            {
                this.Writer.WriteCell("No Distinction test data available.");
                this.Writer.NewRow();

                return;
            }

            this.WriteSummary();

            this.Writer.NewRow();

            if (this._isInternalVersion)
            {
                // The set counter is 1-based and advances for every sequence, so the log heading
                // matches the summary's Number column even when incomplete sequences are skipped;
                // with the first sequence incomplete and the second completed, the only heading
                // reads "Action Log Set Number 2".
                var set = 1;

                foreach (var sequence in testSession.Distinction.Sequences)
                {
                    if (sequence.IsCompleted)
                    {
                        this.Writer.WriteSection("Action Log Set Number " + set.ToInvariantString());

                        // The first configured template whose carrier and test phoneme pair
                        // matches this sequence supplies the min and max level offsets shown in
                        // the details rows.
                        var distinctionItemsTemplate = testSession.Configuration.Distinction.SequenceTemplates.Where(item => item.CarrierPhoneme == sequence.CarrierPhoneme &&
                            item.TestPhoneme == sequence.TestPhoneme).Select(item => item.TestItemsTemplate).FirstOrDefault();

                        this.WriteDetails(sequence, distinctionItemsTemplate);
                        this.Writer.NewRow();
                    }

                    set++;
                }
            }
        }

        private void WriteSummary()
        {
            var testSession = this.Session.Session;

            this.Writer.WriteCell("Sets");
            // The set count includes incomplete sequences, which still get a row below.
            this.Writer.WriteCell(testSession.Distinction.Sequences.Count);
            this.Writer.NewRow();

            this.Writer.WriteCell("Inter Phoneme Pause");
            this.Writer.WriteCell(testSession.Distinction.OutputToNextOutputDelay.ToInvariantString());
            this.Writer.NewRow();

            this.Writer.WriteCell("Correction");
            this.Writer.WriteCell(testSession.Distinction.VolumeLevelOffset.ToInvariantString());
            this.Writer.NewRow();

            this.Writer.NewRow();

            this.WriteHeaderCells("Number", "Set", "Total", "Correct", "Wrong", "Average Main Level SPL", "Average Sub Level SPL", "Average Reaction Time");

            var sequences = testSession.Distinction.Sequences.ToArray();

            for (var index = 0; index < sequences.Length; index++)
            {
                var sequence = sequences[index];

                this.Writer.WriteCell((index + 1).ToInvariantString());
                this.Writer.WriteCell(sequence.CarrierPhoneme + "-" + sequence.TestPhoneme);

                if (sequence.IsCompleted)
                {
                    // Total counts every item, carriers included, while Correct and Wrong below
                    // count only test stimuli, split by whether the user reacted.
                    this.Writer.WriteCell(sequence.Test.Items.Count());

                    this.Writer.WriteCell(sequence.Test.Items.Count(item => item.UserReaction != null && item.ItemType == DistinctionItemType.TestStimulus));

                    this.Writer.WriteCell(sequence.Test.Items.Count(item => item.UserReaction == null && item.ItemType == DistinctionItemType.TestStimulus));

                    // The nullable Average skips items without a level and returns null when no
                    // carrier item has one, so the cell is left empty in that case.
                    var averageMainLevel = sequence.Test.Items.Where(item => item.ItemType == DistinctionItemType.Carrier).Average(item => item.VolumeLevel);

                    if (averageMainLevel != null)
                    {
                        // The SPL value is rounded with Math.Round's default to-even rule, so an
                        // average of 60.4 plus an offset of 5 gives 65.4 and is written as 65,
                        // while 64.5 would be written as 64.
                        this.Writer.WriteCell(Format.ToInvariantString(Math.Round(this.GetSplVolumeLevel(sequence.CarrierPhoneme, averageMainLevel.Value), 0)));
                    }
                    else
                    {
                        this.Writer.WriteCell(null);
                    }

                    var averageSubLevel = sequence.Test.Items.Where(item => item.ItemType == DistinctionItemType.TestStimulus).Average(item => item.VolumeLevel);

                    if (averageSubLevel != null)
                    {
                        this.Writer.WriteCell(Format.ToInvariantString(Math.Round(this.GetSplVolumeLevel(sequence.TestPhoneme, averageSubLevel.Value), 0)));
                    }
                    else
                    {
                        this.Writer.WriteCell(null);
                    }

                    // Only items with a reaction are averaged; the cast to long? lets Average
                    // return null when there are none, which writes an empty cell.
                    var averageReactionTime = sequence.Test.Items.Where(item => item.UserReaction != null).Average(item => (long?)item.UserReaction.ReactionDelay);

                    if (averageReactionTime != null)
                    {
                        this.Writer.WriteCell(Format.ToInvariantString(Math.Round(averageReactionTime.Value, 0)));
                    }
                    else
                    {
                        this.Writer.WriteCell(null);
                    }

                    this.Writer.NewRow();
                }
                else
                {
                    // An incomplete sequence keeps its number and phoneme pair, with one "n/a"
                    // cell in place of the statistics.
                    this.Writer.WriteCell("n/a");
                    this.Writer.NewRow();
                }
            }

            this.Writer.NewRow();
        }

        /// <summary>
        /// Writes one row per item in presentation order; the offset columns come from the template
        /// that matches the item's type.
        /// </summary>
        private void WriteDetails(IDistinctionSequence distinctionSequence, Configuration.Distinction.IDistinctionItemsTemplate distinctionItemsTemplate)
        {
            this.WriteHeaderCells("Number", "Stimulus", "Type", "Formula Type", "Formula Min Offset", "Formula Max Offset", "Level SPL", "Response", "Reaction Time", "Result");

            var items = distinctionSequence.Test.Items.ToArray();

            for (var index = 0; index < items.Length; index++)
            {
                var item = items[index];

                this.Writer.WriteCell((index + 1).ToInvariantString());
                this.Writer.WriteCell(item.Phoneme.ToString());
                this.Writer.WriteCell(item.ItemType == DistinctionItemType.Carrier ? "Main" : "Sub");
                // The formula type column is always written as "T" here.
                this.Writer.WriteCell("T");

                if (item.ItemType == DistinctionItemType.Carrier)
                {
                    this.Writer.WriteCell(distinctionItemsTemplate.CarrierPhonemeLevelOffsetRange.MinValue);
                    this.Writer.WriteCell(distinctionItemsTemplate.CarrierPhonemeLevelOffsetRange.MaxValue);
                }
                else
                {
                    this.Writer.WriteCell(distinctionItemsTemplate.TestPhonemeLevelOffsetRange.MinValue);
                    this.Writer.WriteCell(distinctionItemsTemplate.TestPhonemeLevelOffsetRange.MaxValue);
                }

                // Unlike the summary, this SPL value is written unrounded.
                this.Writer.WriteCell(item.VolumeLevel.HasValue ? Format.ToInvariantString(this.GetSplVolumeLevel(item.Phoneme, item.VolumeLevel.Value)) : "n/a");
                this.Writer.WriteCell(item.UserReaction != null ? "Yes" : "No");
                this.Writer.WriteCell(item.UserReaction != null ? Format.ToInvariantString(item.UserReaction.ReactionDelay) : "n/a");

                switch (item.ItemType)
                {
                    // A carrier counts as correct when the user did not react to it.
                    case DistinctionItemType.Carrier:
                    {
                        this.Writer.WriteCell(item.UserReaction == null ? "Correct" : "Wrong");
                        break;
                    }
                    // A test stimulus counts as correct only when the user reacted to it.
                    case DistinctionItemType.TestStimulus:
                    {
                        this.Writer.WriteCell(item.UserReaction != null ? "Correct" : "Wrong");
                        break;
                    }
                    default:
                        {
                            // By this point the item's earlier cells are already written, so the
                            // row is left incomplete when this exception is thrown.
                            throw new ArgumentOutOfRangeException();
                        }
                }

                this.Writer.NewRow();
            }
        }

        /// <summary>
        /// Converts a stored level to SPL by adding the LevelSplOffset of the first Detection
        /// phoneme with the same type; when none matches, FirstOrDefault yields zero, so the level
        /// is returned unchanged.
        /// </summary>
        private double GetSplVolumeLevel(PhonemeType type, double level)
        {
            var testSession = this.Session.Session;

            var offset = testSession.Detection.Phonemes.Where(item => item.PhonemeType == type).Select(item => item.LevelSplOffset).FirstOrDefault();

            return level + offset;
        }
    }
}
