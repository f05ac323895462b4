using System;
using System.IO;
using System.Linq;
using System.Text;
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
using Xunit;
using PhonemeTest.TestSupport;

namespace PhonemeTest.ApplicationServices.Tests
{
    public class SoundAndRemoteTests
    {
        // 0.1 s of silence, 8 kHz mono 8 bit, under every phoneme's name, as the Soundfiles folder holds them.
        static void WriteSoundFiles(string folder)
        {
            var wav = new MemoryStream();
            var writer = new BinaryWriter(wav);
            writer.Write(Encoding.ASCII.GetBytes("RIFF")); writer.Write(36 + 800); writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(8000); writer.Write((short)1); writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data")); writer.Write(800); writer.Write(new byte[800]);
            foreach (var name in Enum.GetNames(typeof(PhonemeType)))
                foreach (var suffix in new[] { "", "_soft" }) File.WriteAllBytes(Path.Combine(folder, name + suffix + ".wav"), wav.ToArray());
        }

        // Runs the test thread's dispatcher until the condition holds, as the program's message loop would.
        static void Until(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                var frame = new DispatcherFrame();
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
            return host.Log.Of("Debug").Select(a => a[0].ToString()).Where(m => m.StartsWith("PlaySound")).ToArray();
        }

        [Fact]
        public void PhonemeAtALevelIsPlayedFromItsFileWithTheComputedAttenuation()
        {
            using (var host = new Host())
            {
                WriteSoundFiles(host.Environment.SoundFilesDirectory);
                host.Get<ISoundMixerService>().TryToInitializeExplicit();
                var player = host.Get<ISoundPlayerService>();
                var finished = 0;
                player.PlayFinished += (s, e) => finished++;

                player.DbLevel = 60;
                player.PlayPhoneme(PhonemeType.M);
                Until(() => finished == 1);
                player.DbLevel = 40;
                player.PlayPhoneme(PhonemeType.S);
                Until(() => finished == 2);
                var folder = host.Environment.SoundFilesDirectory;
                Assert.Equal(new[] { "PlaySound '" + Path.Combine(folder, "M.wav") + "' attenuation -3200 repeat False duration 100 ms",
                                     "PlaySound '" + Path.Combine(folder, "S_soft.wav") + "' attenuation -700 repeat False duration 100 ms" }, Played(host));

                // Level 0 plays nothing, yet the play still finishes.
                player.DbLevel = 0;
                player.PlayPhoneme(PhonemeType.M);
                Until(() => finished == 3);
                Assert.Equal(2, Played(host).Length);
            }
        }

        [Fact]
        public void DetectionStateFollowsTheRunningSequenceAndATabletAnswerReachesTheController()
        {
            using (var host = new Host())
            {
                WriteSoundFiles(host.Environment.SoundFilesDirectory);
                host.Get<ISoundMixerService>().TryToInitializeExplicit();
                var configuration = host.Get<ISessionTemplateConfigurationService>().CurrentConfigurationSet.SessionTemplateConfigurations[0].Detection;
                var factory = host.Get<IDetectionFactory>();
                var detection = factory.CreateNew(configuration);
                factory.Initialize(configuration, detection);
                detection.TestSequence = factory.CreateTestSequence();
                var controller = host.Get<IDetectionSequenceControllerService>();
                controller.AnswerToNextOutputDelay = 0;
                controller.NumberOfPhonemesPerStimulus = 1;
                var state = host.Get<IDetectionStateService>();

                // The detection workflow (its wizard keeps WPF collection views) is stood in for by
                // an engine registered as running, as the workflow registers itself.
                var engine = new Calls<IDetectionWorkflowEngine>();
                engine.Values["SequenceInfo"] = controller.CreateDetectionSequenceInfo(detection);
                host.Get<IWorkflowRegistrationManagement>().RegisterRunningWorkflow((IWorkflow)engine.Object);

                state.ReportUserReaction(DetectionButtonType.Detected);
                Assert.Null(controller.CurrentUserReactionResult);

                controller.StartSequence(detection.TestSequence);
                Assert.True(state.Settings.IsSequenceRunning);
                Until(() => Played(host).Length == 1 && state.Settings.IsUserAnswerRequired);
                var stimulus = (IDetectionPhonemeStimulus)controller.PlayingStimulus;
                Assert.Contains(Path.Combine(host.Environment.SoundFilesDirectory, stimulus.PhonemeType + (stimulus.VolumeLevel > 45 ? "" : "_soft") + ".wav"), Played(host)[0]);

                state.ReportUserReaction(DetectionButtonType.Detected);
                Assert.True(controller.CurrentUserReactionResult.IsDetected);
                Assert.True(detection.TestSequence.DetectionItems.First(i => i.UserReaction != null).UserReaction.IsDetected);
                controller.StopPlayingSequence();
                Assert.False(state.Settings.IsSequenceRunning);
            }
        }
    }
}
