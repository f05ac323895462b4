using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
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

        [Fact]
        public void ThePagesRequestsTakeADetectionFromReadyToCompletedAndTheSessionIsStoredWithItsResult()
        {
            using (var host = new Host())
            {
                host.Get<ISoundMixerService>().TryToInitializeExplicit();
                var screens = new Screens();
                host.Container.RegisterSingletonInstance<ISessionController>(screens);
                host.Container.RegisterSingletonInstance<IAddPatientWorkflowController>(screens);
                host.Container.RegisterSingletonInstance(new Calls<ITestControllerManagement>().Object);
                host.Container.RegisterSingletonInstance(new Calls<IWizardFactory>().Object);
                var stages = new List<DetectionEngineStage>();
                var result = ShutdownSupportedWorkflowResult.Canceled;
                // The session's overview: the detection test is started (in self-test mode, as the patient takes it
                // on the page), then the session is quit and kept.
                screens.Shown = session =>
                {
                    var detection = host.Get<IWorkflowFactory>().CreateWorkflow<DetectionWorkflow>().Initialize(true);
                    detection.CurrentStageChanged += (s, e) => stages.Add(detection.CurrentStage);
                    // The screen's wizard times the stimuli from the detection's settings; here they follow at once.
                    var controller = host.Get<IDetectionSequenceControllerService>();
                    controller.AnswerToNextOutputDelay = 0;
                    controller.NumberOfPhonemesPerStimulus = 1;
                    // The patient hears each phoneme (Detected) and not the silence between them (Not detected).
                    result = OnThePage(host, detection, Page(host, () =>
                    {
                        var stimulus = controller.PlayingStimulus as IDetectionPhonemeStimulus;
                        return stimulus == null ? null : stimulus.PhonemeType == PhonemeType.Empty ? "{\"DetectionButton\":1}" : "{\"DetectionButton\":0}";
                    }));
                };
                host.Get<IPatientManagementService>().CreatePatientCommand.Execute(null);
                var sessions = host.Get<ISessionManagementService>();
                sessions.CreateAndStartSessionCommand.Execute(null);

                Assert.Null(screens.Failure);
                Assert.Equal(ShutdownSupportedWorkflowResult.Successful, result);
                Assert.Equal(new[] { DetectionEngineStage.TestReady, DetectionEngineStage.TestRunning, DetectionEngineStage.TestCompleted, DetectionEngineStage.Completed }, stages.ToArray());
                var stored = host.Get<ISessionRepository>().Find(sessions.CurrentSession.Id).Detection;
                Assert.True(stored.IsCompleted);
                Assert.All(stored.Phonemes.Where(p => !p.IsFixedLevel), p => Assert.True(p.PhonemeAudibility.IsAccepted && p.PhonemeAudibility.IsAudible));
            }
        }

        [Fact]
        public void ATabletConnectedToTheApplicationStateHubIsTheConnectedTabletUntilItGoes()
        {
            using (var host = new Host())
            using (var tablet = new TcpClient())
            {
                var state = host.Get<IApplicationStateService>();
                tablet.Connect(IPAddress.Loopback, host.Address.Port);
                var connect = Encoding.ASCII.GetBytes("GET /signalr/connect?transport=serverSentEvents&connectionData=%5B%7B%22name%22%3A%22ApplicationStateHub%22%7D%5D HTTP/1.1\r\nHost: tablet\r\n\r\n");
                tablet.GetStream().Write(connect, 0, connect.Length);
                Host.Until(() => state.IsConnectionToTabletActive);

                tablet.Close();
                Host.Until(() => !state.IsConnectionToTabletActive);
            }
        }

        // PhonemeTest.UserInterface's test screen is the page in a browser control; PhonemeTest.ApplicationServices's wizard behind it keeps WPF collection views,
        // which Mono does not have. So the workflow's engine runs as its Run runs it, registered as running, while
        // the page drives it; of the wizard's work only what the engine needs is done: a sequence that stops while
        // the test runs is finished.
        static ShutdownSupportedWorkflowResult OnThePage(Host host, DetectionWorkflow workflow, Func<Task> page)
        {
            workflow.SequenceStopped += (s, e) => { if (workflow.CurrentStage == DetectionEngineStage.TestRunning) workflow.FinishSequence(); };
            Task patient;
            ShutdownSupportedWorkflowResult result;
            using (host.Get<IWorkflowRegistrationManagement>().RegisterRunningWorkflow(workflow))
            {
                patient = page();
                result = (ShutdownSupportedWorkflowResult)workflow.GetType().GetMethod("RunEngine", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(workflow, null);
            }
            Host.Until(() => patient.IsCompleted);
            patient.Wait();
            return result;
        }

        // The requests the page (client.js) sends while a patient takes the detection on it: the application state,
        // the test's data, and then one press: start the ready test, answer when an answer is asked for, leave the
        // completed test (cancel). It ends when the test is no longer running.
        static Func<Task> Page(Host host, Func<string> answer)
        {
            return () => Task.Run(() =>
            {
                using (var client = new HttpClient { BaseAddress = host.Address })
                {
                    var end = DateTime.Now.AddMinutes(1);
                    while (client.GetStringAsync("api/ApplicationState?info=Tablet").Result != "\"Idle\"" && DateTime.Now < end)
                    {
                        var data = JObject.Parse(client.GetStringAsync("api/DetectionState/getData").Result);
                        var stage = (string)data["DetectionEngineStage"];
                        if (stage == "TestReady") client.GetAsync("api/DetectionState/startTest").Wait();
                        else if (stage == "TestCompleted") client.GetAsync("api/DetectionState/cancel").Wait();
                        else if ((string)data["InfoType"] == "UserAnswerRequired" && answer() != null) client.PostAsync("api/DetectionState", new StringContent(answer(), Encoding.UTF8, "application/json")).Wait();
                        Thread.Sleep(50);
                    }
                }
            });
        }

        // The user interface's screens as the user answers them: a new patient is named, the session's overview
        // runs what the test gives it and then quits the session, keeping it.
        sealed class Screens : ISessionController, IAddPatientWorkflowController
        {
            public Action<ISessionWizard> Shown;
            public Exception Failure;
            public bool EditNewPatient(IPatient patient) { patient.PersonalData.LastName = "Fernandez"; patient.PersonalData.FirstName = "Ana"; return true; }
            public void ShowOverviewScreen(ISessionWizard wizard)
            {
                var shown = Shown;
                Shown = null;
                if (shown == null) return;
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    try { shown(wizard); } catch (Exception e) { Failure = e; }
                    ((IShutdownSupportedWorkflow)wizard).TryShutdownWorkflow();
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => wizard.ConfirmQuitSessionCommand.Execute(null)));
                }));
            }
            public void ShowSessionManagement() { }
            public void ShowSessionResults() { }
        }

        // A detection test of the default configuration, started in the sequence controller with its
        // sound played from the shipped (silent) wav files; the detection workflow (its wizard keeps WPF collection
        // views) is stood in for by an engine registered as running, as the workflow registers itself.
        static IDetectionSequence StartDetection(Host host)
        {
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
