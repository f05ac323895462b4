/*
 * Writes the Recognition test results of one session into a tabular export through the base
 * class's Writer, as a series of sections separated by blank rows. Export checks that a completed
 * recognition test with a sequence exists, then calls the section writers in a fixed order:
 * summary, confusion matrix, thresholds, and, for internal installations only, action log and
 * history. Every section reads the same session, its recognition test and its recognition
 * configuration. Logatome lists are put in order by parsing each type's name into
 * LogatomeFrequencyOrder. Presentation levels are turned into SPL by adding a per-phoneme offset
 * taken from the detection test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
	/// <summary>
	/// Exports the recognition part of a session; Export is the only public entry point.
	/// </summary>
	public class RecognitionDetailExport : TestResultExportBase
	{
		/// <summary>
		/// Set once in the constructor; when true, Export also writes the Action Log and History
		/// sections.
		/// </summary>
		private readonly bool _isInternalVersion;

		public RecognitionDetailExport(ISessionEnvelope session, IExportWriter writer, bool isInternalInstallation)
			:base(session, writer)
		{
			// Rejects a null session, so every later Session.Session access has an envelope to
			// read from.
			Guard.ArgumentNotNull(session, "session");
			_isInternalVersion = isInternalInstallation;
		}

		/// <summary>
		/// Writes the section title, then either a single "no data" message or the full set of
		/// sections. Sections are separated by NewRow calls, and the order of calls is the order of
		/// the output.
		/// </summary>
		public void Export()
		{
			ISession session = Session.Session;

			Writer.WriteSection("Recognition".ToUpperInvariant());
			Writer.NewRow();
			// A missing recognition, a missing sequence or an unfinished test all end the section
			// after one message row, so the section writers below can assume a sequence exists.
			if (session.Recognition == null || session.Recognition.TestSequence == null || !session.Recognition.IsCompleted)
			{
				Writer.WriteCell("No Recognition test data available.");
				Writer.NewRow();
				return;
			}
			WriteSummary();
			Writer.NewRow();
			WriteConfusionMatrix();
			Writer.NewRow();
			if (_isInternalVersion)
			{
				WriteActionLog();
				Writer.NewRow();
			}
			WriteThresholds();
			Writer.NewRow();
			if (_isInternalVersion)
			{
				WriteHistory();
				Writer.NewRow();
			}
		}

		/// <summary>
		/// Writes key/value summary properties, then one row for each base logatome of the
		/// sequence. Each row lists the configured and the tested variant types that map back to
		/// that base through GetBaseLogatome.
		/// </summary>
		private void WriteSummary()
		{
			ISession session = Session.Session;
			IRecognition recognitionTest = session.Recognition;

			IRecognitionConfiguration recognitionConfig = session.Configuration.Recognition;

			// The short-mode flag is the inverse of IsExact: an exact test prints "FALSE".
			Writer.WritePropertyCell("Short mode", recognitionTest.IsExact ? "FALSE" : "TRUE");
			// The three counts are distinct logatome types taken from the sequence's base
			// logatomes, the configured template, and the items that were actually tested.
			Writer.WritePropertyCell("Base Logatomes",
				                        recognitionTest.TestSequence.RecognitionLogatomes.Select(item => item.LogatomeType).Distinct().Count().ToInvariantString());
			Writer.WritePropertyCell("Avail. Logatomes",
				                        recognitionConfig.TestConfiguration.SequenceTemplate.Logatomes.Select(
					                        item => item.LogatomeType).Distinct().Count().ToInvariantString());
			Writer.WritePropertyCell("Tested Logatomes",
				                        recognitionTest.TestSequence.RecognitionItems.Select(item => item.LogatomeType).Distinct().Count().ToInvariantString());
			Writer.WritePropertyCell("Inter Logatome Pause", recognitionTest.LogatomeToLogatomeDelay.ToInvariantString());
			Writer.WritePropertyCell("Correction", recognitionTest.VolumeLevelOffset);
			Writer.NewRow();
			WriteHeaderCells(
				"Number",
				"Base Logatome",
				"Avail. Logatomes",
				"Tested Logatomes");
			// Rows are numbered from 1 in the sequence's current order. WriteConfusionMatrix later
			// sorts this same list in place, but it runs after this method.
			IRecognitionLogatome[] logatomes = recognitionTest.TestSequence.RecognitionLogatomes.ToArray();
			for (int i = 0; i < logatomes.Length; i++)
			{
				IRecognitionLogatome logatome = logatomes[i];
				Writer.WriteCell((i + 1).ToInvariantString());
				Writer.WriteCell(logatome.LogatomeType);
				IEnumerable<string> types =
					recognitionConfig.TestConfiguration.SequenceTemplate.Logatomes.Where(
						item => item.LogatomeType.GetBaseLogatome() == logatome.LogatomeType).Select(
							item => item.LogatomeType.ToString()).Distinct();
				// Distinct variant names are joined with ", ", so a base with two configured
				// variants produces a single cell such as "X, Y".
				Writer.WriteCell(string.Join(", ", types.ToArray()));
				IEnumerable<string> avail =
					recognitionTest.TestSequence.RecognitionItems.Where(
						item => item.LogatomeType.GetBaseLogatome() == logatome.LogatomeType).Select(
							item => item.LogatomeType.ToString()).
					   Distinct();
				Writer.WriteCell(string.Join(", ", avail.ToArray()));
				Writer.NewRow();
			}
		}

		/// <summary>
		/// Writes a matrix with one row per base logatome and one column per distinct tested type.
		/// Each cell counts the column type's trials whose user reaction names the row's type. A
		/// final row counts the unclear reactions.
		/// </summary>
		private void WriteConfusionMatrix()
		{
			ISession session = Session.Session;
			IRecognition recognitionTest = session.Recognition;
			Writer.WriteSection("Confusion Matrix");

			Writer.WriteCell("Number");
			Writer.WriteCell("Logatome");
			// The cast gives the sequence's own list object, not a copy, so the Sort below
			// reorders the sequence's RecognitionLogatomes for any later reader.
			List<IRecognitionLogatome> recognitionLogatomes = (List<IRecognitionLogatome>)recognitionTest.TestSequence.RecognitionLogatomes;
			// Orders by the LogatomeFrequencyOrder member that has the same name as the logatome
			// type. A type name with no matching member makes Enum.Parse throw.
			recognitionLogatomes.Sort((x, y) =>
				  ((LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), x.LogatomeType.ToString())).CompareTo(
					(LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), y.LogatomeType.ToString())));
			IRecognitionLogatome[] logatomes = recognitionLogatomes.ToArray();

			// The column headers are the distinct tested types, sorted the same way as the rows so
			// that matching types line up.
			List<LogatomeType> logatomesByFrequency = recognitionTest.TestSequence.RecognitionItems.Select(item => item.LogatomeType).Distinct().ToList();
			logatomesByFrequency.Sort(
				(x, y) =>
				((LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), x.ToString())).CompareTo(
					(LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), y.ToString())));
			foreach (LogatomeType logatomeType in logatomesByFrequency)
			{
				Writer.WriteCell(logatomeType.ToString());
			}
			Writer.NewRow();

			for (int i = 0; i < logatomes.Length; i++)
			{
				IRecognitionLogatome logatome = logatomes[i];
				Writer.WriteCell((i + 1).ToInvariantString());
				Writer.WriteCell(logatome.LogatomeType.ToString());

				foreach (LogatomeType logatomeType in logatomesByFrequency)
				{
					// Trials are fetched again for each row and column pair with the same flags.
					// The row type only changes which reactions are counted.
					IEnumerable<IRecognitionItem> trials = recognitionTest.TestSequence.GetTrials(true, false, logatomeType);
					int count = trials.Count(item => item.UserReaction != null && item.UserReaction.LogatomeType == logatome.LogatomeType);
					Writer.WriteCell(count.ToInvariantString());
				}
				Writer.NewRow();
			}
			// The extra row is numbered one past the last logatome row. It counts reactions of
			// type A_a, which the action log also prints as "Unclear".
			Writer.WriteCell((logatomes.Length + 1).ToInvariantString());
			Writer.WriteCell("Unclear");
			foreach (LogatomeType type in logatomesByFrequency)
			{
				IEnumerable<IRecognitionItem> trials = recognitionTest.TestSequence.GetTrials(true, false, type);
				int count = trials.Count(item => item.UserReaction != null && item.UserReaction.LogatomeType == LogatomeType.A_a);
				Writer.WriteCell(count.ToInvariantString());
			}
			Writer.NewRow();
		}

		/// <summary>
		/// Writes one row for every recognition item, in sequence order, with its formula settings,
		/// levels and reaction data. Empty cells are written in place of missing data so that the
		/// columns stay aligned with the header.
		/// </summary>
		private void WriteActionLog()
		{
			Writer.WriteSection("Action Log");

			ISession session = Session.Session;
			IRecognition recognitionTest = session.Recognition;

			WriteHeaderCells(
				"Number",
				"Logatome",
				"Formula Type",
				"Formula Min Offset",
				"Formula Max Offset",
				"Level SPL",
				"Repetitions",
				"Response",
				"Reaction Time",
				"Correct",
				"dB (A)");
			IRecognitionItem[] recognitionItems = recognitionTest.TestSequence.RecognitionItems.ToArray();
			for (int i = 0; i < recognitionItems.Length; i++)
			{
				IRecognitionItem recognitionItem = recognitionItems[i];
				Writer.WriteCell((i + 1).ToInvariantString());
				Writer.WriteCell(recognitionItem.LogatomeType);
				Writer.WriteCell(GetFormulaType(recognitionItem.LevelType));
				IRecognitionSequenceConfiguration sequenceConfig =
					session.Configuration.Recognition.TestConfiguration;
				// Formula settings must match both the logatome type and the volume level type.
				// The intro logatomes are searched only when the main logatomes have no match.
				IRecognitionLogatomeInfo formulaSettings = sequenceConfig.SequenceTemplate.Logatomes.FirstOrDefault(
					item => recognitionItem.LogatomeType == item.LogatomeType && recognitionItem.LevelType == item.VolumeLevelType);
				if (formulaSettings == null)
				{
					formulaSettings = sequenceConfig.SequenceTemplate.IntroLogatomes.FirstOrDefault(
					item => recognitionItem.LogatomeType == item.LogatomeType && recognitionItem.LevelType == item.VolumeLevelType);
				}
				if (formulaSettings != null)
				{
					Writer.WriteCell(formulaSettings.OffsetInfo.Range.MinValue);
					Writer.WriteCell(formulaSettings.OffsetInfo.Range.MaxValue);
				}
				else
				{
					// With no matching settings, two empty cells stand in for the min and max
					// offset columns.
					Writer.WriteEmptyCells(2);
				}
				// Level SPL is the raw level plus the detection offset, for example 40 + 5 = 45.
				// The last column prints the raw level 40 unchanged.
				Writer.WriteCell(recognitionItem.VolumeLevel != null ? GetSplVolumeLevel(recognitionItem.LogatomeType, recognitionItem.VolumeLevel.Value).ToInvariantString() : "n/a");

				if (recognitionItem.UserReaction != null)
				{
					// Repetitions are presentations minus one, so an answer given after the first
					// presentation shows 0.
					Writer.WriteCell((recognitionItem.UserReaction.PresentationsCount - 1).ToInvariantString());
					// A null reaction type and A_a are both printed as "Unclear".
					Writer.WriteCell(recognitionItem.UserReaction.LogatomeType == null || recognitionItem.UserReaction.LogatomeType == LogatomeType.A_a
						                 ? "Unclear"
						                 : recognitionItem.UserReaction.LogatomeType.Value.ToString());
					Writer.WriteCell(recognitionItem.UserReaction.ReactionDelay.ToInvariantString());
					Writer.WriteCell(recognitionItem.UserReaction.IsCorrect ? 1.ToInvariantString() : 0.ToInvariantString());
				}
				else
				{
					// Four empty cells stand in for the repetitions, response, reaction time and
					// correct columns when there was no reaction.
					Writer.WriteEmptyCells(4);
				}
				Writer.WriteCell(recognitionItem.VolumeLevel != null ? recognitionItem.VolumeLevel.Value.ToInvariantString() : "n/a");
				Writer.NewRow();
			}
		}

		/// <summary>
		/// Maps each volume level type to its short label for the Formula Type column. Any value
		/// not listed throws ArgumentOutOfRangeException.
		/// </summary>
		private static string GetFormulaType(RecognitionVolumeLevelType levelType)
		{
			switch (levelType)
			{
				case RecognitionVolumeLevelType.Auto:
					return "auto";
				case RecognitionVolumeLevelType.TestRelativeToLowestThreshold:
					return "LTx";
				case RecognitionVolumeLevelType.TestRelativeToHighestThreshold:
					return "HTx";
				case RecognitionVolumeLevelType.TestRelativeToThreshold:
					return "Tx";
				case RecognitionVolumeLevelType.TestRandom:
					return "randomX";
				case RecognitionVolumeLevelType.TestFixed:
					return "fixedX";
				case RecognitionVolumeLevelType.RelativeToLowestThreshold:
					return "LT";
				case RecognitionVolumeLevelType.RelativeToHighestThreshold:
					return "HT";
				case RecognitionVolumeLevelType.RelativeToThreshold:
					return "T";
				case RecognitionVolumeLevelType.Random:
					return "random";
				case RecognitionVolumeLevelType.Fixed:
					return "fixed";
				default:
					throw new ArgumentOutOfRangeException("levelType");
			}
		}

		/// <summary>
		/// Writes one row for each logatome type that the template assigns an Auto or Test* volume
		/// level type. Rows are filled from the test's result preview items; types without a
		/// preview item still get a row with blank cells and "n/a".
		/// </summary>
		private void WriteThresholds()
		{
			Writer.WriteSection("Recognition Thresholds");

			WriteHeaderCells(
				"Number",
				"Logatome",
				"Trials",
				"Correct",
				"Termination",
				"Reversals",
				"Threshold Level SPL");

			ISession session = Session.Session;
			IRecognition recognitionTest = session.Recognition;
			if (recognitionTest == null)
				return;
			IRecognitionSequence recognitionSequence = recognitionTest.TestSequence;
			if (recognitionSequence == null)
				return;

			IRecognitionSequenceTemplate sequenceTemplate;
			if (recognitionTest.IsExact)
			{
				sequenceTemplate =
					session.Configuration.Recognition.TestConfiguration.SequenceTemplate;
			}
			else
			{
				sequenceTemplate =
					session.Configuration.Recognition.TestConfiguration.SequenceTemplate;
			}
			if (sequenceTemplate == null)
				return;

			// Logatomes configured only with the non-test level types (RelativeTo*, Random, Fixed)
			// are left out of this table.
			List<LogatomeType> listedValues = sequenceTemplate
				.Logatomes.Where(item => item.VolumeLevelType == RecognitionVolumeLevelType.Auto || item.VolumeLevelType == RecognitionVolumeLevelType.TestRelativeToHighestThreshold
					|| item.VolumeLevelType == RecognitionVolumeLevelType.TestRelativeToLowestThreshold || item.VolumeLevelType == RecognitionVolumeLevelType.TestRelativeToThreshold
					|| item.VolumeLevelType == RecognitionVolumeLevelType.TestRandom || item.VolumeLevelType == RecognitionVolumeLevelType.TestFixed)
				   .Select(item => item.LogatomeType).Distinct().ToList();
			listedValues.Sort(
				(x, y) =>
				((LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), x.ToString())).CompareTo(
					(LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), y.ToString())));

			for (int i = 0; i < listedValues.Count; i++)
			{
				LogatomeType type = listedValues[i];
				if (
					recognitionTest.ResultPreviewItems.FirstOrDefault(
						item => item.Type == type) != null)
				{
					IEnumerable<IRecognitionItem> trials = recognitionSequence.GetTrials(false, false, type);
					// The threshold is the preview item's threshold converted to SPL. Only the
					// first preview item for a type is used.
					string threshold = recognitionTest.ResultPreviewItems.Where(item => item.Type == type).Select(
						item => GetSplVolumeLevel(item.Type, item.Threshold)).FirstOrDefault().ToInvariantString();
					// The last trial's termination reason marks the bound. Ending on TurningPoint
					// gives, for example, ">52", and ending on NumberOfPresentation gives "<52".
					// The two cases cannot both apply.
					if (trials.ElementAt(trials.Count() - 1).TerminationReason == RecognitionTerminationType.TurningPoint)
						threshold = ">" + threshold;
					if (trials.ElementAt(trials.Count() - 1).TerminationReason == RecognitionTerminationType.NumberOfPresentation)
						threshold = "<" + threshold;

					Writer.WriteCell((i + 1).ToInvariantString());
					Writer.WriteCell(type);
					Writer.WriteCell(trials.Count());
					Writer.WriteCell(trials.Count(item => item.UserReaction.IsCorrect));
					Writer.WriteCell(trials.ElementAt(trials.Count() - 1).TerminationReason);
					Writer.WriteCell(recognitionTest.ResultPreviewItems.Where(
						item => item.Type == type).Select(item => item.Reversals).FirstOrDefault().ToString());
					Writer.WriteCell(threshold);
				}
				else
				{
					// Seven cells keep this row aligned with the seven header columns.
					Writer.WriteCell((i + 1).ToInvariantString());
					Writer.WriteCell(type);
					Writer.WriteCell(string.Empty);
					Writer.WriteCell(string.Empty);
					Writer.WriteCell(string.Empty);
					Writer.WriteCell(string.Empty);
					Writer.WriteCell("n/a");
				}
				Writer.NewRow();
			}
		}

		/// <summary>
		/// Writes the presentation levels of each listed logatome type in SPL, one cell per trial.
		/// The header has as many history columns as the longest trial list.
		/// </summary>
		private void WriteHistory()
		{
			Writer.WriteSection("History");
			Writer.WriteCell("Number");
			Writer.WriteCell("Script Items");
			Writer.WriteCell("Logatome");
			// If there is no test or sequence this returns 0, so only the three fixed headers are
			// written.
			int maxMeasurements = GetMaxPresentations();
			for (int i = 1; i <= maxMeasurements; i++)
			{
				Writer.WriteCell(Format.Invariant("History {0} Level SPL", i));
			}
			Writer.NewRow();

			IRecognition recognitionTest = Session.Session.Recognition;
			if (recognitionTest == null)
				return;
			IRecognitionSequence recognitionSequence = recognitionTest.TestSequence;
			if (recognitionSequence == null)
				return;

			IRecognitionSequenceTemplate sequenceTemplate;
			if (recognitionTest.IsExact)
			{
				sequenceTemplate =
					Session.Session.Configuration.Recognition.TestConfiguration.SequenceTemplate;
			}
			else
			{
				sequenceTemplate =
					Session.Session.Configuration.Recognition.TestConfiguration.SequenceTemplate;
			}
			if (sequenceTemplate == null)
				return;

			// Uses the same type filter and ordering as WriteThresholds, so row numbers match
			// between the two sections.
			List<LogatomeType> listedValues = sequenceTemplate
				.Logatomes.Where(item => item.VolumeLevelType == RecognitionVolumeLevelType.Auto || item.VolumeLevelType == RecognitionVolumeLevelType.TestRelativeToHighestThreshold
					|| item.VolumeLevelType == RecognitionVolumeLevelType.TestRelativeToLowestThreshold || item.VolumeLevelType == RecognitionVolumeLevelType.TestRelativeToThreshold
					|| item.VolumeLevelType == RecognitionVolumeLevelType.TestRandom || item.VolumeLevelType == RecognitionVolumeLevelType.TestFixed)
				   .Select(item => item.LogatomeType).Distinct().ToList();
			listedValues.Sort(
				(x, y) =>
				((LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), x.ToString())).CompareTo(
					(LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), y.ToString())));
			for (int i = 0; i < listedValues.Count; i++)
			{
				LogatomeType type = listedValues[i];
				// A type with fewer trials than maxMeasurements produces a shorter row; no padding
				// cells are written.
				IEnumerable<IRecognitionItem> trials = recognitionSequence.GetTrials(false, true, type);
				Writer.WriteCell((i + 1).ToInvariantString());
				Writer.WriteCell(trials.Count().ToInvariantString());
				Writer.WriteCell(type.ToString());
				if (trials != null)
				{
					if (trials.Any())
					{
						foreach (IRecognitionItem item in trials)
						{
							// A trial without a volume level is written as 0 rather than being
							// skipped, which keeps later levels in their columns.
							Writer.WriteCell(item.VolumeLevel != null
								                 ? GetSplVolumeLevel(item.LogatomeType, item.VolumeLevel.Value)
								                 : 0);
						}
					}
					else
					{
						Writer.WriteCell("n/a");
					}
				}
				Writer.NewRow();
			}
		}

		/// <summary>
		/// Returns the largest trial count across all distinct tested types, using the same
		/// GetTrials flags as WriteHistory. It returns 0 when there is no test or sequence.
		/// </summary>
		private int GetMaxPresentations()
		{
			int maxPresentation = 0;
			IRecognition recognitionTest = Session.Session.Recognition;
			if (recognitionTest != null)
			{
				IRecognitionSequence recognitionSequence = recognitionTest.TestSequence;
				if (recognitionSequence != null)
				{
					IEnumerable<LogatomeType> listedValues =
						recognitionSequence.RecognitionItems.Select(item => item.LogatomeType).Distinct();
					foreach (LogatomeType type in listedValues)
					{
						maxPresentation = Math.Max(recognitionSequence.GetTrials(false, true, type).Count(), maxPresentation);
					}
				}
			}
			return maxPresentation;
		}

		/// <summary>
		/// Converts a level to SPL by adding the LevelSplOffset of the first detection phoneme
		/// whose type equals the logatome type cast to PhonemeType. If no phoneme matches,
		/// FirstOrDefault yields 0 and the level is returned unchanged; for example, level 30 with
		/// offset 12 gives 42.
		/// </summary>
		private double GetSplVolumeLevel(LogatomeType type, double level)
		{
			ISession session = Session.Session;
			int dataPoints = session.Detection.Phonemes.Where(item => item.PhonemeType == (PhonemeType)type).Select(item => item.LevelSplOffset).FirstOrDefault();
			return level + dataPoints;
		}
	}
}
