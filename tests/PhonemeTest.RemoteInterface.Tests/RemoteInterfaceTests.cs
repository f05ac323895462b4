using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Xunit;
using PhonemeTest.TestSupport;

namespace PhonemeTest.RemoteInterface.Tests
{
    public class RemoteInterfaceTests
    {
        [Fact]
        public void ServesTheClientPageTheConnectionAndTheApplicationState()
        {
            using (var host = new Host())
            {
                using (var archive = ZipFile.OpenRead(host.Environment.RemoteInterfaceClientArchive))
                using (var page = new StreamReader(archive.GetEntry("index.html").Open()))
                {
                    Assert.Equal(page.ReadToEnd(), host.Get(""));
                }
                Assert.Equal("\"online\"", host.Get("api/ConnectionState?_=1"));
                Assert.Equal("\"Idle\"", host.Get("api/ApplicationState?info=Tablet%201"));
                Assert.Equal("Tablet 1", host.Get<IApplicationStateService>().ConnectedTabletInfo);
            }
        }

        [Fact]
        public void RunningDetectionIsReadAndAnsweredOverHttp()
        {
            using (var host = new Host())
            {
                var sequence = StartDetection(host);
                var data = JObject.Parse(host.Get("api/DetectionState/getData"));
                Assert.True((bool)data["IsSequenceRunning"]);
                Assert.Equal("UserAnswerRequired", (string)data["InfoType"]);
                Assert.Equal(new[] { 0, 1, 2 }, data["Items"].Select(i => (int)i["DetectionButton"]));

                var answer = host.Send(HttpMethod.Post, "api/DetectionState", new StringContent("{\"DetectionButton\":0}", Encoding.UTF8, "application/json"));
                Assert.Equal(HttpStatusCode.NoContent, answer.StatusCode);
                Assert.True(sequence.DetectionItems.Single(i => i.UserReaction != null).UserReaction.IsDetected);
            }
        }

        [Fact]
        public void UnknownRoutesAnswer404AndAnAnswerNotInJsonIsRefused()
        {
            using (var host = new Host())
            {
                Assert.Equal(HttpStatusCode.NotFound, host.Send(HttpMethod.Get, "api/HearingState/getData").StatusCode);
                Assert.Equal(HttpStatusCode.NotFound, host.Send(HttpMethod.Get, "style.css").StatusCode);
                var answer = new StringContent("<DetectionItem><DetectionButton>Detected</DetectionButton></DetectionItem>", Encoding.UTF8, "application/xml");
                Assert.Equal(HttpStatusCode.UnsupportedMediaType, host.Send(HttpMethod.Post, "api/DetectionState", answer).StatusCode);
            }
        }

        // A detection test of the default configuration, started in the sequence controller with its
        // sound played from silent wav files; the detection workflow (its wizard keeps WPF collection
        // views) is stood in for by an engine registered as running, as the workflow registers itself.
        static IDetectionSequence StartDetection(Host host)
        {
            var wav = new MemoryStream();
            var writer = new BinaryWriter(wav);
            writer.Write(Encoding.ASCII.GetBytes("RIFF")); writer.Write(36 + 800); writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(8000); writer.Write((short)1); writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data")); writer.Write(800); writer.Write(new byte[800]);
            foreach (var name in Enum.GetNames(typeof(PhonemeType)))
                foreach (var suffix in new[] { "", "_soft" }) File.WriteAllBytes(Path.Combine(host.Environment.SoundFilesDirectory, name + suffix + ".wav"), wav.ToArray());
            host.Get<ISoundMixerService>().TryToInitializeExplicit();

            var configuration = host.Get<ISessionTemplateConfigurationService>().CurrentConfigurationSet.SessionTemplateConfigurations[0].Detection;
            var factory = host.Get<IDetectionFactory>();
            var detection = factory.CreateNew(configuration);
            factory.Initialize(configuration, detection);
            detection.TestSequence = factory.CreateTestSequence();
            var controller = host.Get<IDetectionSequenceControllerService>();
            controller.AnswerToNextOutputDelay = 0;
            controller.NumberOfPhonemesPerStimulus = 1;
            var engine = new Calls<IDetectionWorkflowEngine>();
            engine.Values["SequenceInfo"] = controller.CreateDetectionSequenceInfo(detection);
            host.Get<IWorkflowRegistrationManagement>().RegisterRunningWorkflow((IWorkflow)engine.Object);
            controller.StartSequence(detection.TestSequence);
            Host.Until(() => host.Get<IDetectionStateService>().Settings.IsUserAnswerRequired);
            return detection.TestSequence;
        }
    }
}
