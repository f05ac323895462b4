/*
 * Drives whole sessions through the application services and checks what the results and storage
 * services make of them. StartedSession creates a patient and a session through their commands,
 * with one Dialogs object answering every dialog interface it implements. RunTests then answers
 * the detection and recognition sequences directly through the domain using the Listener table,
 * without sound. The first test reads detection and recognition results, and the second plays
 * distinction sequences through the controller inside a dispatcher frame. The third runs under
 * NoahHost and checks the patient, the stored action and the fitting groups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Serialization;
using Interop.Telvara.ModuleServer;
using Norlebex.NoahIntegration.Module;
using Norlebex.NoahIntegration.Module.Telvara;
using Norlebex.PhonemeTest.Domain.Fitting;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Session;
using Xunit;
using PhonemeTestXml = Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat.PhonemeTest;
using SaveState = Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat.SaveState;
using PhonemeTest.TestSupport;

namespace PhonemeTest.ApplicationServices.Tests
{
    public class ResultsAndStorageTests
    {
        // Listener of the default configuration's phonemes: U is never heard; a logatome is
        // recognised 12 dB above its phoneme's threshold, else taken for ATa.
        static readonly Dictionary<PhonemeType, int> Listener = new Dictionary<PhonemeType, int>
            { { PhonemeType.M, 35 }, { PhonemeType.U, 100 }, { PhonemeType.A, 0 }, { PhonemeType.I, 42 }, { PhonemeType.Sch, 57 }, { PhonemeType.S, 28 } };

        static ISessionEnvelope StartedSession(Host host)
        {
            var dialogs = new Dialogs();
            // Registers the one Dialogs object under every interface it implements, so each dialog
            // a service resolves is this object.
            foreach (var type in typeof(Dialogs).GetInterfaces()) host.Container.RegisterSingletonInstanceOf(type, dialogs);
            // The patient must exist before the session command runs; the new session is then read
            // back as the current session.
            host.Get<IPatientManagementService>().CreatePatientCommand.Execute(null);
            host.Get<ISessionManagementService>().CreateAndStartSessionCommand.Execute(null);
            return host.Get<ISessionManagementService>().CurrentSession;
        }

        // Answers the sequences as the test engines hand the listener's reactions to the domain.
        static void RunTests(Host host, ISession session)
        {
            var detectionFactory = host.Get<IDetectionFactory>();
            var detection = detectionFactory.CreateNew(session.Configuration.Detection);
            // Initialize is given the same object CreateNew returned, and the test sequence is
            // attached only after that.
            detectionFactory.Initialize(session.Configuration.Detection, detection);
            detection.TestSequence = detectionFactory.CreateTestSequence();
            detection.IsExact = true;
            var items = detection.TestSequence.DetectionItems;
            for (var i = 0; i < items.Count; i++)
            {
                // Positions without a level are skipped. Otherwise GetNextItem gives the item to
                // present for this position, which is answered only if it is still to be presented
                // and has a level.
                var item = items[i].VolumeLevel == null ? null : detection.TestSequence.GetNextItem(items[i]);
                if (item == null || !item.IsToBePresented || item.VolumeLevel == null) continue;
                // Empty is checked first because Listener has no Empty key. Example: an M item at
                // 40 is detected (40 >= 35), and one at 30 is not.
                item.SetUserReaction(item.PhonemeType != PhonemeType.Empty && item.VolumeLevel >= Listener[item.PhonemeType], 400, 1);
                // Once the sequence confirms a phoneme, its later items are marked not to be
                // presented, so the loop skips them.
                if (detection.TestSequence.ConfirmActualItem(item))
                    foreach (var later in items.Skip(i + 1).Where(x => x.PhonemeType == item.PhonemeType)) later.IsToBePresented = false;
            }
            // The detection is marked completed before the session gets it, and recognition is
            // then initialised from it.
            detection.IsCompleted = true;
            session.SetDetection(detection);

            var recognitionFactory = host.Get<IRecognitionFactory>();
            var recognition = recognitionFactory.Initialize(detection, session.Configuration.Recognition);
            recognition.TrainingSequence = recognitionFactory.CreateTrainingSequence();
            recognition.TestSequence = recognitionFactory.CreateTestSequence(false);
            recognition.IsExact = true;
            var logatomes = recognition.TestSequence.RecognitionItems;
            for (var i = 0; i < logatomes.Count; i++)
            {
                var item = logatomes[i].VolumeLevel == null ? null : recognition.TestSequence.GetNextItem(logatomes[i]);
                if (item == null || !item.IsToBePresented || item.VolumeLevel == null) continue;
                // Example for M at 35: a logatome of that type at 50 dB is answered correctly (50
                // >= 47), and at 45 dB it is answered as ATa.
                item.SetUserReaction(item.VolumeLevel >= Listener[(PhonemeType)item.LogatomeType] + 12 ? item.LogatomeType : LogatomeType.ATa, 700, 1);
                // Only test items are confirmed; other items get a reaction but never cancel later
                // items.
                if (item.IsTestItem && recognition.TestSequence.ConfirmActualItem(item))
                    foreach (var later in logatomes.Skip(i + 1).Where(x => x.IsTestItem && x.LogatomeType == item.LogatomeType)) later.IsToBePresented = false;
            }
            recognition.IsCompleted = true;
            session.SetRecognition(recognition);
        }

        [Fact]
        public void ResultsOfAFinishedSessionGiveDetectionThresholdsAndRecognitionConfusions()
        {
            using (var host = new Host())
            {
                var envelope = StartedSession(host);
                var results = host.Get<ITestResultsService>();
                // Results are computed on the dispatcher, so DoEvents runs that work before the
                // check. With no tests run, the confusions are empty.
                Host.DoEvents();
                Assert.Empty(results.CurrentTestResult.RecognitionConfusions);

                RunTests(host, envelope.Session);
                // Setting the current session again and then running the dispatcher is how the
                // test gets results for the finished tests.
                host.Get<ISessionManagementService>().CurrentSession = envelope;
                Host.DoEvents();

                var result = results.CurrentTestResult;
                // Detection thresholds per phoneme, which serve as the reference for the
                // recognition differences below.
                var detection = envelope.Session.Detection.ResultPreviewItems.ToDictionary(r => r.Type, r => r.Threshold);
                Assert.Equal(detection.Keys.OrderBy(p => p), result.DetectionPhonemeInfos.Select(i => i.Phoneme.PhonemeType).OrderBy(p => p));
                var minimum = envelope.Session.Configuration.Distinction.MinDifferenceRecognitionToDetectionForWarning;
                foreach (var recognised in envelope.Session.Recognition.ResultPreviewItems)
                {
                    var phoneme = (PhonemeType)recognised.Type;
                    // The difference is the recognition threshold minus the detection threshold;
                    // for example, 47 and 35 give 12.
                    Assert.Equal(recognised.Threshold - detection[phoneme], result.RecognitionToDetectionThresholdDifferences[phoneme]);
                    // Confusions are reported only for phonemes whose difference reaches the
                    // configured minimum; below it the result holds an empty dictionary.
                    Assert.Equal(result.RecognitionToDetectionThresholdDifferences[phoneme] >= minimum ? recognised.Confusions : new Dictionary<LogatomeType, int>(), result.RecognitionConfusions[phoneme]);
                }
                // At least one phoneme must have confusions, and the ATa answers given below
                // threshold plus 12 provide them.
                Assert.Contains(result.RecognitionConfusions.Values, c => c.Count > 0);
            }
        }
    
        // The controller plays each test sequence block by block (no sound card: the player
        // finishes each stimulus after its dummy time); the listener picks the test phoneme he
        // heard in the block. The results then give every sequence 100 % correct. The thread waits
        // in a dispatcher frame, not in a busy loop: Mono's DispatcherTimer ticks twice when late.
        [Fact]
        public void DistinctionListenerWhoAlwaysPicksTheTestPhonemeScoresEverySequenceFully()
        {
            using (var host = new Host())
            {
                var envelope = StartedSession(host);
                RunTests(host, envelope.Session);
                // Distinction is built from the finished detection and its phonemes, then attached
                // to the session before playing.
                var distinction = host.Get<IDistinctionFactory>().Initialize(envelope.Session.Detection, envelope.Session.Detection.Phonemes, envelope.Session.Configuration.Distinction);
                envelope.Session.SetDistinction(distinction);
                var controller = host.Get<IDistinctionSequenceControllerService>();
                var heard = new List<PhonemeType>();
                DispatcherFrame frame = null;
                IDistinctionSequence sequence = null;
                // Records the phoneme of each stimulus as it starts playing; a null
                // PlayingStimulus is ignored.
                controller.PlayingStimulusChanged += (s, e) => { if (controller.PlayingStimulus != null) heard.Add(((IDistinctionPhonemeStimulus)controller.PlayingStimulus).PhonemeType); };
                controller.PlayingBlockFinished += (s, e) =>
                {
                    // The answer is the position of the test phoneme among the stimuli heard in
                    // this block. For example, S, Sch, S with Sch as test phoneme gives 1, and a
                    // test phoneme not heard (-1) becomes 0. heard is cleared so the next block
                    // starts empty.
                    var pick = heard.IndexOf(sequence.TestPhoneme);
                    heard.Clear();
                    controller.ReportUserReaction((DistinctionButtonType)Math.Max(pick, 0));
                };
                // frame is reassigned for each sequence, and the handler ends whichever frame is
                // current.
                controller.SequenceStopped += (s, e) => frame.Continue = false;
                Assert.NotEmpty(distinction.Sequences);
                foreach (var next in distinction.Sequences)
                {
                    sequence = next;
                    // The controller takes the block size and fast-abort count from the sequence
                    // before it starts.
                    controller.NumberOfStimuliPerBlock = sequence.NumberOfStimuliPerBlock;
                    controller.NumberOfCorrectAnswersForFastAbort = sequence.NumberOfCorrectAnswersForFastAbort;
                    frame = new DispatcherFrame();
                    controller.StartSequence(controller.CreateDistinctionSequenceInfo(sequence).TestItems, false, true);
                    // Ends the frame after 20 s if the sequence never stops. The timer is disabled
                    // afterwards so it cannot end the next sequence's frame, which its lambda
                    // would reach through the reassigned frame variable.
                    var timeout = new DispatcherTimer(TimeSpan.FromSeconds(20), DispatcherPriority.Normal, (s, e) => frame.Continue = false, Dispatcher.CurrentDispatcher) { IsEnabled = true };
                    Dispatcher.PushFrame(frame);
                    timeout.IsEnabled = false;
                    // Each sequence is marked completed before the next one starts.
                    sequence.IsCompleted = true;
                }
                host.Get<ISessionManagementService>().CurrentSession = envelope;
                Host.DoEvents();
                // Expects one 100 per sequence, in the sequences' order.
                Assert.Equal(distinction.Sequences.Select(_ => 100), host.Get<ITestResultsService>().CurrentTestResult.DistinctionSequenceInfos.Select(i => i.CorrectPercent));
            }
        }

        [Fact]
        public void InNoahTheCurrentClientIsThePatientItsFinishedSessionIsAnActionAndItsFittingActionsFormGroups()
        {
            // NoahHost is reset before this test builds the client, the sessions and their
            // actions.
            NoahHost.Reset();
            NoahHost.Modules.Add(new Module(0x0500FA, "Phoneme Test"));
            var client = NoahHost.AddClient("Ada", "Berg", new DateTime(1950, 12, 10));
            var group = new DateTime(2024, 3, 1, 10, 0, 0);
            var earlier = NoahHost.AddSession(client);
            // Both actions of the earlier session share one ActionGroup time, and the test expects
            // them to form one fitting with both sides.
            foreach (short code in new short[] { 131, 132 }) earlier.Actions.Add(new ActionClass { ModuleID = 0x010001, ActionGroup = group, DataType = { Code = code } });
            // The current client and session are set before the host is built, since
            // initialisation reads them.
            NoahHost.CurrentClient = client;
            NoahHost.CurrentSession = NoahHost.AddSession(client);
            using (var host = new Host(isRunningInNoah: true))
            {
                // Registered as INoahModuleSever before initialisation so the services reach this
                // server.
                var server = new Noah3ModuleSever(null);
                host.Use<INoahModuleSever>(server);
                var dialogs = new Dialogs();
                foreach (var type in typeof(Dialogs).GetInterfaces()) host.Container.RegisterSingletonInstanceOf(type, dialogs);
                // The initialise workflow controller is a recorder, so Initialize runs without a
                // user interface.
                host.Use(new Calls<IInitializeApplicationWorkflowController>().Object);
                host.Get<IApplicationInitialization>().Initialize(false);
                var patient = host.Get<IPatientManagementService>().CurrentPatient;
                // The current client becomes the patient, with id, names and birth date all
                // matching.
                Assert.Equal(new object[] { client.ID, "Ada", "Berg", client.BirthDate }, new object[] { patient.Id, patient.PersonalData.FirstName, patient.PersonalData.LastName, patient.PersonalData.DateOfBirth });

                // The user runs a session and quits it; it is saved, then saved as final, to one action.
                var foreign = new Noah3Factory().CreateAction(NoahDataTypeCode.OtherInfo, 1, 0, DateTime.Now);
                // A foreign action with private data is added first. The Single below then proves
                // that exactly one other action was written next to it.
                server.CurrentSession.Actions.AddAction(foreign);
                foreign.WritePrivateData(stream => stream.WriteByte(1));
                host.Get<ISessionManagementService>().CreateAndStartSessionCommand.Execute(null);
                var envelope = host.Get<ISessionManagementService>().CurrentSession;
                var stored = server.CurrentSession.Actions.Single(a => a.Id != foreign.Id);
                Assert.Equal(envelope.Id, stored.Id);
                // The public data is XML in the public data format; its save state and unique id
                // identify the stored session.
                var xml = (PhonemeTestXml)new XmlSerializer(typeof(PhonemeTestXml)).Deserialize(new MemoryStream(stored.PublicData));
                Assert.Equal(SaveState.Final, xml.saveState);
                Assert.Equal(envelope.Session.UniqueId, xml.uniqueId);

                var sessions = host.Get<ISessionRepository>();
                // Only the session's own action is listed for the patient; the foreign one is left
                // out.
                Assert.Equal(new[] { stored.Id }, sessions.FindAll(patient.Id).Select(e => e.Id));
                // The stored session keeps the name of the configuration it ran with.
                Assert.Equal("Default", sessions.Find(stored.Id).Configuration.Name);
                // The earlier session's grouped actions yield exactly one fitting, whose group is
                // the ActionGroup time.
                var fitting = host.Get<IFittingRepository>().FindAll(0).Single();
                Assert.Equal(group, fitting.Group);
                Assert.NotNull(fitting.Fittings.Left);
                Assert.NotNull(fitting.Fittings.Right);
                // None of the earlier session's actions yields an audiogram.
                Assert.Empty(host.Get<Norlebex.PhonemeTest.Domain.Audiogram.IAudiogramRepository>().FindAll(0));
            }
        }
    }
}
