/*
 * These tests drive the phoneme test domain through its factories, with a simulated listener
 * answering in place of a user. Each test builds its own Domain and runs detection through
 * RunDetection, using the static Listener table to decide what the listener hears. The detection
 * result then feeds the distinction and recognition factories. RunRecognition plays the
 * recognition test sequence item by item and records the presented levels and wrong answers.
 * CompletedSession puts detection, distinction and recognition into one session, which the
 * serialization and CSV export tests reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
using Norlebex.PhonemeTest.Domain.Serialization.Export;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Session;
using Xunit;

namespace PhonemeTest.Domain.Tests
{
    public class DomainJobTests
    {
        // Listener of the default configuration's phonemes: U is never heard, A is heard down to the floor.
        static readonly Dictionary<PhonemeType, int> Listener = new Dictionary<PhonemeType, int>
            { { PhonemeType.M, 35 }, { PhonemeType.U, 100 }, { PhonemeType.A, 0 }, { PhonemeType.I, 42 }, { PhonemeType.Sch, 57 }, { PhonemeType.S, 28 } };

        [Fact]
        public void DetectionStaircaseTerminatesWithThresholdFromLastLevelsAndLimitsScoredAsTheAlgorithmEnds()
        {
            var domain = new Domain();
            // Asking a freshly resolved detection factory for a test sequence, before any
            // detection has been set up, must throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => domain.Resolve<IDetectionFactory>().CreateTestSequence());

            // The later assertions read this table as the per-phoneme list of presented levels, in
            // order, from the run.
            var levels = new Dictionary<PhonemeType, List<int>>();
            var detection = domain.RunDetection(p => Listener[p], levels);

            // Only items that actually terminated are kept. ToDictionary throws on a duplicate
            // key, so this also checks that each phoneme has at most one terminating item.
            var reasons = detection.TestSequence.DetectionItems.Where(i => i.TerminationReason != DetectionTerminationType.None).ToDictionary(i => i.PhonemeType, i => i.TerminationReason);
            Assert.Equal(Listener.Keys.OrderBy(p => p), reasons.Keys.OrderBy(p => p));
            // With a listener value of 100, U is never heard, so its staircase ends by hitting the
            // upper limit; A at 0 ends at the lower limit.
            Assert.Equal(DetectionTerminationType.MaxAtUpperLimit, reasons[PhonemeType.U]);
            Assert.Equal(DetectionTerminationType.MaxAtLowerLimit, reasons[PhonemeType.A]);
            // The expected order is fixed and does not follow the Listener values (35, 57, 28, 0,
            // 42, 100 would sort differently), so the preview keeps an order of its own.
            Assert.Equal(new[] { PhonemeType.M, PhonemeType.Sch, PhonemeType.S, PhonemeType.A, PhonemeType.I, PhonemeType.U }, detection.ResultPreviewItems.Select(r => r.Type).ToArray());
            foreach (var phoneme in detection.Phonemes)
            {
                var last = levels[phoneme.PhonemeType];
                var threshold = detection.ResultPreviewItems.Single(r => r.Type == phoneme.PhonemeType).Threshold;
                Assert.True(phoneme.PhonemeAudibility.IsAccepted);
                // A limit-terminated phoneme takes its last presented level as threshold. The
                // others take the mean of the last three levels rounded half up: levels ending 34,
                // 35, 35 give 34.67 + 0.5 floored to 35, while 30, 35, 35 give 33.83, floored to
                // 33.
                if (phoneme.PhonemeType == PhonemeType.U || phoneme.PhonemeType == PhonemeType.A)
                    Assert.Equal(last.Last(), threshold);
                else
                    Assert.Equal((int)Math.Floor(last.Skip(last.Count - 3).Average() + 0.5), threshold);
                // U is the only phoneme expected to be inaudible, so only its audibility may not
                // be cast to IAudiblePhoneme.
                Assert.Equal(phoneme.PhonemeType != PhonemeType.U, phoneme.PhonemeAudibility.IsAudible);
                if (phoneme.PhonemeAudibility.IsAudible)
                    Assert.Equal(threshold, ((IAudiblePhoneme)phoneme.PhonemeAudibility).HearingThresholdLevel);
            }
            // The detection sequence must hold exactly one phoneme entry per Listener phoneme,
            // compared after sorting.
            Assert.Equal(Listener.Keys.OrderBy(p => p), detection.TestSequence.DetectionPhonemes.Select(p => p.PhonemeType).OrderBy(p => p));
        }

        [Fact]
        public void DistinctionSequencesPlaceCarrierAndTestPhonemeLevelsInTheTemplateRanges()
        {
            var domain = new Domain();
            var detection = domain.RunDetection(p => Listener[p]);
            var factory = domain.Resolve<IDistinctionFactory>();
            // A null detection is rejected even when the phoneme list and template are valid.
            Assert.Throws<ArgumentNullException>(() => factory.Initialize(null, detection.Phonemes, domain.Template.Distinction));

            // The default template yields a single sequence, with Sch as carrier and S as test
            // phoneme.
            var sequence = factory.Initialize(detection, detection.Phonemes, domain.Template.Distinction).Sequences.Single();
            var template = domain.Template.Distinction.SequenceTemplates.Single();
            Assert.Equal(new[] { PhonemeType.Sch, PhonemeType.S }, new[] { sequence.CarrierPhoneme, sequence.TestPhoneme });
            foreach (var (items, itemsTemplate) in new[] { (sequence.Training, template.TrainingItemsTemplate), (sequence.Test, template.TestItemsTemplate) })
            {
                // Expected item count is intro length plus one test stimulus and the carrier
                // presentations per sequence presentation. With intro 3, 4 presentations and 2
                // carrier presentations that is 3 + 4 × 3 = 15.
                Assert.Equal(itemsTemplate.CarrierPhonemeIntroLength + itemsTemplate.NumberOfSequencePresentation * (itemsTemplate.CarrierPhonemePresentations + 1), items.Items.Count);
                // Exactly one test stimulus per sequence presentation; every other item is a
                // carrier item.
                Assert.Equal(itemsTemplate.NumberOfSequencePresentation, items.Items.Count(i => i.ItemType == DistinctionItemType.TestStimulus));
                foreach (var item in items.Items)
                {
                    var isTest = item.ItemType == DistinctionItemType.TestStimulus;
                    var range = isTest ? itemsTemplate.TestPhonemeLevelOffsetRange : itemsTemplate.CarrierPhonemeLevelOffsetRange;
                    // The level window is taken from the detection threshold of the item's own
                    // phoneme, not the Listener value.
                    var threshold = ((IAudiblePhoneme)detection.Phonemes.Single(p => p.PhonemeType == item.Phoneme).PhonemeAudibility).HearingThresholdLevel;
                    Assert.Equal(isTest ? PhonemeType.S : PhonemeType.Sch, item.Phoneme);
                    // Levels lie in threshold + offset range, clamped to 10–90. With threshold 28
                    // and a range of −20 to 0, the window is max(10, 8) = 10 up to 28.
                    Assert.InRange(item.VolumeLevel.Value, Math.Max(10, threshold + range.MinValue), Math.Min(90, threshold + range.MaxValue));
                }
            }
        }

        [Fact]
        public void RecognitionAnswersTerminateEveryAudibleLogatomeWithThresholdAndConfusions()
        {
            var domain = new Domain();
            var detection = domain.RunDetection(p => Listener[p]);
            // A null recognition configuration is rejected even with a valid detection.
            Assert.Throws<ArgumentNullException>(() => domain.Resolve<IRecognitionFactory>().Initialize(detection, null));
            // IsExact can be set on a recognition that has no sequences yet.
            var unstarted = domain.Resolve<IRecognitionFactory>().Initialize(detection, domain.Template.Recognition);
            unstarted.IsExact = true;
            Assert.True(unstarted.IsExact);
            var trainingOnly = (IRecognitionConfiguration)domain.Template.Recognition.Clone();
            ((IModelNode)trainingOnly).SetProperty(new NamedProperty("TestConfiguration", 6, PropertyType.Node, null));
            domain.Resolve<IRecognitionFactory>().Initialize(detection, trainingOnly);
            // CreateTrainingSequence is called after Initialize with the training-only
            // configuration and must still yield items.
            Assert.NotEmpty(domain.Resolve<IRecognitionFactory>().CreateTrainingSequence().RecognitionItems);

            var wrong = new Dictionary<LogatomeType, int>();
            var levels = new Dictionary<LogatomeType, List<int>>();
            var recognition = RunRecognition(domain, detection, wrong, levels);

            Assert.NotEmpty(recognition.TrainingSequence.RecognitionItems);
            // Relies on LogatomeType values matching PhonemeType values one to one. U is left out
            // because it was never heard in detection.
            var audible = Listener.Keys.Where(p => p != PhonemeType.U).Select(p => (LogatomeType)p).OrderBy(l => l).ToArray();
            // Every audible logatome must terminate, and no other logatome may.
            Assert.Equal(audible, recognition.TestSequence.RecognitionItems.Where(i => i.TerminationReason != RecognitionTerminationType.None).Select(i => i.LogatomeType).OrderBy(l => l).ToArray());
            Assert.Equal(audible, recognition.ResultPreviewItems.Select(r => r.Type).OrderBy(l => l).ToArray());
            foreach (var result in recognition.ResultPreviewItems)
            {
                // Recognition thresholds use the same last-three-levels, round-half-up rule as
                // detection, applied to the levels RunRecognition recorded.
                var last = levels[result.Type].Skip(levels[result.Type].Count - 3);
                Assert.Equal((int)Math.Floor(last.Average() + 0.5), result.Threshold);
                // Each wrong answer was given as ATa, so the ATa confusion count must equal the
                // number of wrong answers recorded.
                Assert.Equal(wrong[result.Type], result.Confusions[LogatomeType.ATa]);
            }
        }

        /// <summary>Plays the test sequence as PhonemeTest.ApplicationServices's controller does; a logatome is recognised 12 dB above its detection threshold, else taken for ATa.</summary>
        static IRecognition RunRecognition(Domain domain, IDetection detection, Dictionary<LogatomeType, int> wrong, Dictionary<LogatomeType, List<int>> levels)
        {
            // Order matters: Initialize must come before the factory creates the training and test
            // sequences attached here.
            var factory = domain.Resolve<IRecognitionFactory>();
            var recognition = factory.Initialize(detection, domain.Template.Recognition);
            recognition.TrainingSequence = factory.CreateTrainingSequence();
            recognition.TestSequence = factory.CreateTestSequence(false);
            recognition.IsExact = true;
            var items = recognition.TestSequence.RecognitionItems;
            // Walks the prepared item list by index so that, once a logatome is confirmed, its
            // later entries can be flagged before they are reached.
            for (var i = 0; i < items.Count; i++)
            {
                // Items without a volume level are passed over without asking the sequence for a
                // next item.
                if (items[i].VolumeLevel == null) continue;
                // GetNextItem may return a different item from the one at this index, so the rest
                // of the loop works on its result.
                var item = recognition.TestSequence.GetNextItem(items[i]);
                if (item.VolumeLevel != null)
                    (levels.TryGetValue(item.LogatomeType, out var l) ? l : levels[item.LogatomeType] = new List<int>()).Add(item.VolumeLevel.Value);
                if (!item.IsToBePresented || item.VolumeLevel == null) continue;
                var threshold = ((IAudiblePhoneme)detection.Phonemes.Single(p => (LogatomeType)p.PhonemeType == item.LogatomeType).PhonemeAudibility).HearingThresholdLevel;
                // A logatome counts as recognised at 12 dB or more above its detection threshold:
                // with threshold 28, 40 is recognised and 39 is not.
                var recognised = item.VolumeLevel >= threshold + 12;
                // Counts wrong answers per logatome. A correct answer still creates the entry with
                // 0, so every presented logatome has one.
                wrong[item.LogatomeType] = (wrong.TryGetValue(item.LogatomeType, out var w) ? w : 0) + (recognised ? 0 : 1);
                item.SetUserReaction(recognised ? item.LogatomeType : LogatomeType.ATa, 700, 1);
                // When confirming a test item returns true, every later test item of the same
                // logatome in the list is marked not to be presented.
                if (item.IsTestItem && recognition.TestSequence.ConfirmActualItem(item))
                    foreach (var later in items.Skip(i + 1).Where(x => x.IsTestItem && x.LogatomeType == item.LogatomeType)) later.IsToBePresented = false;
            }
            recognition.IsCompleted = true;
            return recognition;
        }

        static ISession CompletedSession(Domain domain)
        {
            // The session is built from the domain's template, then filled in dependency order.
            var session = domain.Resolve<ISessionFactory>().CreateNew(domain.Template);
            var conditions = domain.Resolve<ITestConditionsFactory>().CreateNew();
            conditions.HearingAid = "none";
            session.SetTestConditions(conditions);
            session.SetAppNameAndVersion("PhonemeTest 1.0");
            session.SetDetection(domain.RunDetection(p => Listener[p]));
            // Distinction reads the session's own detection, so SetDetection must come first.
            // Distinction is only initialized here, not played.
            session.SetDistinction(domain.Resolve<IDistinctionFactory>().Initialize(session.Detection, session.Detection.Phonemes, domain.Template.Distinction));
            // The dictionaries passed here only collect data and are discarded.
            session.SetRecognition(RunRecognition(domain, session.Detection, new Dictionary<LogatomeType, int>(), new Dictionary<LogatomeType, List<int>>()));
            return session;
        }

        [Fact]
        public void SessionWithResultsLoadsBackEqualAndALoadedSessionContinues()
        {
            var domain = new Domain();
            // The shipped default configuration holds exactly one session template, named Default.
            Assert.Equal(new[] { "Default" }, domain.Resolve<ISessionTemplateConfigurationSerializationService>().DeserializeDefaultConfiguration().SessionTemplateConfigurations.Select(t => t.Name));
            Assert.NotNull(domain.Template.Distinction);
            Assert.NotNull(domain.Template.RecognitionShort);
            var service = domain.Resolve<ISessionSerializationService>();
            // Serializing a null session throws before anything is written to the stream.
            Assert.Throws<ArgumentNullException>(() => service.Serialize(null, new MemoryStream()));

            var session = CompletedSession(domain);
            var stream = new MemoryStream();
            service.Serialize(session, stream);
            // The stream must be rewound, or Deserialize would start reading at the end of what
            // was written.
            stream.Position = 0;
            var loaded = service.Deserialize(stream);

            // The reloaded session must compare equal node by node under the default selector.
            Assert.True(((IModelNode)session).Compare((IModelNode)loaded, DefaultSelector.Instance));
            // IsCompleted is set on the loaded recognition before its result preview thresholds
            // are compared with the original's.
            loaded.Recognition.IsCompleted = true;
            Assert.Equal(session.Recognition.ResultPreviewItems.Select(r => r.Threshold).ToArray(), loaded.Recognition.ResultPreviewItems.Select(r => r.Threshold).ToArray());
            // A loaded session must still accept answers: the next detection item is fetched,
            // answered and confirmed on the reloaded sequence.
            loaded.Detection.IsExact = true;
            loaded.Recognition.IsExact = true;
            var item = loaded.Detection.TestSequence.GetNextItem(loaded.Detection.TestSequence.DetectionItems[0]);
            item.SetUserReaction(true, 300, 1);
            loaded.Detection.TestSequence.ConfirmActualItem(item);
            // Any non-negative count passes, so the test shows that reading the count after a
            // continued step does not throw.
            Assert.True(loaded.Detection.TestSequence.NumberOfReversalsDone >= 0);
        }

        [Fact]
        public void ExportedPatientImportsBackValidAndItsValidityFollowsLaterEdits()
        {
            var domain = new Domain();
            var patient = domain.Resolve<IPatientFactory>().CreateNew();
            patient.PersonalData.LastName = "Berger";
            var service = domain.Resolve<IPatientSerializationService>();
            var stream = new MemoryStream();
            service.Serialize(patient, stream);
            stream.Position = 0;

            // Deserialize fills a fresh patient from the factory with the stream's data, and the
            // result carries the exported name.
            var imported = service.Deserialize(domain.Resolve<IPatientFactory>().CreateNew(), stream);
            Assert.Equal("Berger", imported.PersonalData.LastName);
            Assert.True(imported.IsValid);
            imported.PersonalData.LastName = "";
            // IsValid reflects later edits: clearing the last name makes an imported, valid
            // patient invalid.
            Assert.False(imported.IsValid);
        }

        [Fact]
        public void CsvExportListsTheDetectionThresholdsOfTheSession()
        {
            var domain = new Domain();
            var envelope = domain.Resolve<ISessionFactory>().CreateNewEnvelope();
            envelope.Id = 3;
            envelope.Session = CompletedSession(domain);
            var patient = domain.Resolve<IPatientFactory>().CreateNew();
            patient.Id = 7;
            // Adding the envelope to the patient is what lets the export write the patient ID row
            // checked at the end.
            patient.Add(envelope);
            var export = domain.Resolve<ISessionResultExportService>();
            // A unique temp file name keeps parallel or repeated runs from reading each other's
            // export.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            // A null envelope is rejected before anything is written to the path.
            Assert.Throws<ArgumentNullException>(() => export.Export(null, path, false));

            export.Export(envelope, path, true);
            // Rows are semicolon-separated. The file is deleted right after reading, so later
            // asserts work only on the in-memory rows.
            var rows = File.ReadAllLines(path).Select(l => l.Split(';')).ToList();
            File.Delete(path);

            // The threshold table starts at the row whose first two columns are Number and
            // Phoneme. Phoneme rows are searched from there, so earlier rows with the same second
            // column are not matched.
            var header = rows.FindIndex(r => r[0] == "Number" && r[1] == "Phoneme");
            foreach (var phoneme in envelope.Session.Detection.Phonemes)
            {
                var row = rows.Skip(header).First(r => r[1] == phoneme.PhonemeType.ToString());
                var audibility = phoneme.PhonemeAudibility as IAudiblePhoneme;
                // Column 5 holds the detection threshold, or >90 for a phoneme that is not
                // audible.
                Assert.Equal(audibility != null ? audibility.HearingThresholdLevel.ToString() : ">90", row[5]);
            }
            // The patient ID row may appear anywhere in the file, not only after the threshold
            // table.
            Assert.Contains(rows, r => r[0] == "Patient ID" && r[1] == "7");
        }
    }
}
