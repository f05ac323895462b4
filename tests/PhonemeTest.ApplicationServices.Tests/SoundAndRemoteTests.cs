/*
 * Plays sounds through the sound player, the calibration controller and the detection sequence
 * controller on the test thread's dispatcher, and reads what was played from the Debug calls
 * recorded on the host's log. Until pumps the dispatcher in 20 ms steps so the services' timers
 * and queued callbacks run while a test waits for PlayFinished counts or state flags. The
 * detection tests also check that the detection state service follows the running sequence and
 * passes an answer on to the controller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.SoundSystem;
using Xunit;
using PhonemeTest.TestSupport;

namespace PhonemeTest.ApplicationServices.Tests
{
    public class SoundAndRemoteTests
    {
        // Runs the test thread's dispatcher until the condition holds, as the program's message loop would.
        static void Until(Func<bool> condition)
        {
            // Gives up after 10 s; the Assert after the loop then fails the test so it does not
            // hang.
            var end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                var frame = new DispatcherFrame();
                // Each frame lasts until a 20 ms timer at Background priority ticks, after work
                // queued at higher priorities. The condition is then checked again, and the timer
                // is disabled so it cannot end a later frame.
                var timer = new DispatcherTimer(DispatcherPriority.Background) { Interval = TimeSpan.FromMilliseconds(20) };
                timer.Tick += (s, e) => frame.Continue = false;
                timer.IsEnabled = true;
                Dispatcher.PushFrame(frame);
                timer.IsEnabled = false;
            }
            Assert.True(condition());
        }

        static string[] Played(Host host)
        {
            // Keeps the first argument of each Debug log call that starts with PlaySound, in
            // logged order, for comparison with expected file paths and attenuations.
            return host.Log.Of("Debug").Select(a => a[0].ToString()).Where(m => m.StartsWith("PlaySound")).ToArray();
        }

        // The shipped sound files (PhonemeTest.Infrastructure's Soundfiles\) are 50 ms of silence.
        [Fact]
        public void PhonemeAtALevelAndACalibrationSoundArePlayedFromTheShippedFilesWithTheComputedAttenuation()
        {
            using (var host = new Host())
            {
                // The mixer is initialised before anything is played.
                host.Get<ISoundMixerService>().TryToInitializeExplicit();
                var player = host.Get<ISoundPlayerService>();
                var finished = 0;
                player.PlayFinished += (s, e) => finished++;

                // Level 60 plays the plain file and level 40 the _soft one, the rule the detection
                // test also checks: above 45 plain, otherwise _soft.
                player.DbLevel = 60;
                player.PlayPhoneme(PhonemeType.M);
                // Each play is waited for before the next starts, so the log holds them in this
                // order.
                Until(() => finished == 1);
                player.DbLevel = 40;
                player.PlayPhoneme(PhonemeType.S);
                Until(() => finished == 2);
                var folder = host.Environment.SoundFilesDirectory;
                Assert.Equal(new[] { "PlaySound '" + Path.Combine(folder, "M.wav") + "' attenuation -3200 repeat False duration 50 ms",
                                     "PlaySound '" + Path.Combine(folder, "S_soft.wav") + "' attenuation -700 repeat False duration 50 ms" }, Played(host));

                // Level 0 plays nothing, yet the play still finishes.
                player.DbLevel = 0;
                player.PlayPhoneme(PhonemeType.M);
                Until(() => finished == 3);
                Assert.Equal(2, Played(host).Length);

                // The calibration screen's broadband sound at the maximum output, started as its play button does.
                var calibration = host.Get<ISoundSystemCalibrationSequenceControllerService>();
                // The calibration is created at 92, the MaxSystemOutput the host presets, and its
                // first sound is selected.
                calibration.SelectStimulus(host.Get<ISoundSystemCalibrationFactory>().CreateNew(92).Sounds.First());
                var watch = Stopwatch.StartNew();
                calibration.StartPlayingSequence();
                Until(() => finished == 4);
                // At least the 50 ms length of the file must pass before PlayFinished.
                Assert.True(watch.ElapsedMilliseconds >= 50);
                // Index 2 because the level-0 play logged nothing; at the maximum output the
                // attenuation is 0.
                Assert.Equal("PlaySound '" + Path.Combine(folder, "wn70dBA.wav") + "' attenuation 0 repeat False duration 50 ms", Played(host)[2]);
                calibration.StopPlayingSequence();
            }
        }

        [Fact]
        public void DetectionStateFollowsTheRunningSequenceAndATabletAnswerReachesTheController()
        {
            using (var host = new Host())
            {
                host.Get<ISoundMixerService>().TryToInitializeExplicit();
                var configuration = host.Get<ISessionTemplateConfigurationService>().CurrentConfigurationSet.SessionTemplateConfigurations[0].Detection;
                var factory = host.Get<IDetectionFactory>();
                var detection = factory.CreateNew(configuration);
                factory.Initialize(configuration, detection);
                detection.TestSequence = factory.CreateTestSequence();
                var controller = host.Get<IDetectionSequenceControllerService>();
                // No delay between answer and next output, and one phoneme per stimulus, so each
                // prompt is one play.
                controller.AnswerToNextOutputDelay = 0;
                controller.NumberOfPhonemesPerStimulus = 1;
                var state = host.Get<IDetectionStateService>();

                // The detection workflow (its wizard keeps WPF collection views) is stood in for by
                // an engine registered as running, as the workflow registers itself.
                var engine = new Calls<IDetectionWorkflowEngine>();
                // The engine's SequenceInfo comes from the controller under test for this
                // detection, and the engine is then registered as running.
                engine.Values["SequenceInfo"] = controller.CreateDetectionSequenceInfo(detection);
                host.Get<IWorkflowRegistrationManagement>().RegisterRunningWorkflow((IWorkflow)engine.Object);

                // Before a sequence runs, an answer sent through the state service leaves the
                // controller without a result.
                state.ReportUserReaction(DetectionButtonType.Detected);
                Assert.Null(controller.CurrentUserReactionResult);

                var finished = 0;
                host.Get<ISoundPlayerService>().PlayFinished += (s, e) => finished++;
                var watch = Stopwatch.StartNew();
                controller.StartSequence(detection.TestSequence);
                // IsSequenceRunning is already set when StartSequence returns.
                Assert.True(state.Settings.IsSequenceRunning);
                // Waits for the first play to finish and for the answer prompt to be raised.
                Until(() => finished == 1 && state.Settings.IsUserAnswerRequired);
                Assert.True(watch.ElapsedMilliseconds >= 50);
                var stimulus = (IDetectionPhonemeStimulus)controller.PlayingStimulus;
                // The file name comes from the stimulus: the phoneme name, plus _soft at 45 dB or
                // below, so M at 40 gives M_soft.wav. Single means exactly one play so far.
                Assert.StartsWith("PlaySound '" + Path.Combine(host.Environment.SoundFilesDirectory, stimulus.PhonemeType + (stimulus.VolumeLevel > 45 ? "" : "_soft") + ".wav") + "'", Played(host).Single());
                Assert.EndsWith("duration 50 ms", Played(host)[0]);

                state.ReportUserReaction(DetectionButtonType.Detected);
                Assert.True(controller.CurrentUserReactionResult.IsDetected);
                // The answer is recorded on the first sequence item that has a reaction.
                Assert.True(detection.TestSequence.DetectionItems.First(i => i.UserReaction != null).UserReaction.IsDetected);
                controller.StopPlayingSequence();
                // Stopping the sequence clears the running flag.
                Assert.False(state.Settings.IsSequenceRunning);
            }
        }

        // With no detection workflow registered (or another workflow on top of it), the tablet's state still follows the sequence.
        [Fact]
        public void DetectionStateFollowsASequencePlayedWithNoDetectionWorkflowRegistered()
        {
            using (var host = new Host())
            {
                host.Get<ISoundMixerService>().TryToInitializeExplicit();
                var configuration = host.Get<ISessionTemplateConfigurationService>().CurrentConfigurationSet.SessionTemplateConfigurations[0].Detection;
                var factory = host.Get<IDetectionFactory>();
                var detection = factory.CreateNew(configuration);
                factory.Initialize(configuration, detection);
                var controller = host.Get<IDetectionSequenceControllerService>();
                controller.AnswerToNextOutputDelay = 0;
                controller.NumberOfPhonemesPerStimulus = 1;
                var state = host.Get<IDetectionStateService>();
                // The sequence is passed directly and is never attached to the detection.
                controller.StartSequence(factory.CreateTestSequence());
                // Waits only for the answer prompt, not for PlayFinished.
                Until(() => state.Settings.IsUserAnswerRequired);
                Assert.False(state.Settings.IsRepeatEnabled);
                controller.StopPlayingSequence();
            }
        }
    }
}
