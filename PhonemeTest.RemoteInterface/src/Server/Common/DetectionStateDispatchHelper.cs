/*
 * Bridges web requests to the detection state service, which is only reachable on the application
 * thread. Every read and command is wrapped in a delegate and passed to
 * ExecuteOnApplicationThread, which hands it the container for resolving the service. Results are
 * copied into plain DetectionData and DetectionText objects for the browser. The service's
 * SettingsUpdated event is subscribed once in the constructor and re-raised through a
 * ThreadSafeEvent as DetectionStateChanged, which web code can subscribe to from any thread.
 */
using Norlebex.Core.Threading;
using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;
using System;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public class DetectionStateDispatchHelper : IDetectionStateDispatchHelper
    {
        private readonly IApplicationThreadContextDispatcher _contextDispatcher;
        /// <summary>
        /// Holds the DetectionStateChanged listeners; the add and remove accessors route to it, and
        /// DetectionStateServiceSettingsUpdated fires it.
        /// </summary>
        private readonly ThreadSafeEvent _detectionStateChangedEvent = new ThreadSafeEvent();

        public DetectionStateDispatchHelper(IApplicationThreadContextDispatcher contextDispatcher)
        {
            _contextDispatcher = contextDispatcher;
            // The generic argument is object only because the dispatcher expects a return value;
            // RegisterForEventOnGuiThread returns null.
            _contextDispatcher.ExecuteOnApplicationThread<object>(RegisterForEventOnGuiThread);
        }

        /// <summary>
        /// Register for the <see cref="IDetectionStateService.SettingsUpdated"/> event.
        /// Because of a missing feature in the IContainer, we can not resolve the service on the background (web api) thread
        /// and it can not be instantiated here.
        /// </summary>
        private object RegisterForEventOnGuiThread(IContainer container)
        {
            container.Resolve<IDetectionStateService>().SettingsUpdated += DetectionStateServiceSettingsUpdated;
            return null;
        }

        /// <summary>
        /// Reads the settings and converts them inside the same delegate, so the snapshot is built
        /// from one consistent state on the application thread.
        /// </summary>
        public DetectionData GetDetectionData()
        {
            return _contextDispatcher.ExecuteOnApplicationThread(c =>
            {
                var detectionState = c.Resolve<IDetectionStateService>();
                return ConvertToDetectionData(detectionState.Settings);
            });
        }

        public DetectionText GetDetectionText()
        {
            return _contextDispatcher.ExecuteOnApplicationThread(c => ConvertToDetectionText(c.Resolve<Core.Presentation.Localization.ITranslationManager>()));
        }

        /// <summary>
        /// Copies each service item into a new DetectionItem, so the browser data holds no
        /// references to the service's objects. Each element is cast to
        /// IRemoteInterfaceDetectionItem by the foreach. InfoType is sent as the enum member's
        /// name, for example "SoundPlaying".
        /// </summary>
        private DetectionData ConvertToDetectionData(IDetectionStateSettings settings)
        {
            var detectionItems = new System.Collections.Generic.List<IDetectionItem>();
            foreach (IRemoteInterfaceDetectionItem detectionItem in settings.DetectionItems)
            {
                var newItem = new DetectionItem
                {
                    DetectionButton = detectionItem.DetectionButton,
                    DetectionButtonTypeName = detectionItem.DetectionButtonTypeName,
                    IsRemotePressed = detectionItem.IsRemotePressed
                };
                detectionItems.Add(newItem);
            }
            var detectionData = new DetectionData { IsSequenceRunning = settings.IsSequenceRunning, Items = detectionItems, InfoType = GetInfoType(settings).ToString(), IsRepeatEnabled = settings.IsRepeatEnabled, Progress = settings.Progress, DetectionEngineStage = settings.DetectionEngineStage };
            return detectionData;
        }

        /// <summary>
        /// TestRunningHelp and TestAbortingHelp each join two translated strings with a single
        /// space. Every other property maps to exactly one translation key.
        /// </summary>
        private DetectionText ConvertToDetectionText(Core.Presentation.Localization.ITranslationManager translationManager)
        {
            var detectionText = new DetectionText
            {
                StartTestButton = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.StartTest"),
                SoundPlaying = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.SoundIsPlaying"),
                StartTestHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.HandOverMouseInstruction"),
                UserAnswerRequired = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.UserReactionRequired.Detection"),
                MuteAnsweredYes = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.DetectionMuteAnsweredYesTitle"),
                ProfessionalTestRunning = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.ListenToInstructor"),
                TestCompleted = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestCompleted"),
                TestAborting = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAborting"),
                TestRunningHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.AbortTestShortcut") + " " + translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.AbortTest"),
                TestMuteHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.DetectionTestAbortingInstructionEnter"),
                TestAbortingHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEsc") + " " + translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEnter"),
                TestCompletedHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEnter"),
                TestIntroductionTitle = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.DetectionHelpTitle"),
                TestIntroduction1 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Detection.Instruction1"),
                TestIntroduction2 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Detection.Instruction2"),
                TestIntroduction3 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Detection.Instruction3"),
                HandOverControl = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.HandOverMouse")
            };
            return detectionText;
        }

        /// <summary>
        /// Gets the state of the test. Changes the text in the view.
        /// </summary>
        /// <param name="settings">The settings of the test.</param>
        /// <returns>The state of the test depend on whats actually happens while running the test.</returns>
        private DetectionTestInfoType GetInfoType(IDetectionStateSettings settings)
        {
            var infoText = DetectionTestInfoType.EmptyInfo;

            if (settings.IsSoundPlaying)
            {
                infoText = DetectionTestInfoType.SoundPlaying;
            }
            else if (settings.IsUserAnswerRequired)
            {
                infoText = DetectionTestInfoType.UserAnswerRequired;
            }
            return infoText;
        }

        /// <summary>
        /// This and the other commands below resolve the service on each call and return null,
        /// because the dispatcher requires a result.
        /// </summary>
        public void Repeat()
        {
            _contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDetectionStateService>().Repeat(); return null; });
        }

        public void StartTest()
        {
            _contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDetectionStateService>().StartTest(); return null; });
        }

        public void Cancel()
        {
            _contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDetectionStateService>().Cancel(); return null; });
        }

        /// <summary>
        /// Only DetectionButton is forwarded; the item's name and IsRemotePressed are ignored. The
        /// property is read inside the delegate, on the application thread.
        /// </summary>
        public void ReportUserReaction(IDetectionItem detectionItem)
        {
            _contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDetectionStateService>().ReportUserReaction(detectionItem.DetectionButton); return null; });
        }

        /// <summary>
        /// Re-raises with this helper as sender, keeping the original event arguments.
        /// </summary>
        public void DetectionStateServiceSettingsUpdated(object sender, EventArgs e)
        {
            _detectionStateChangedEvent.Fire(this, e);
        }

        public event EventHandler DetectionStateChanged
        {
            add { _detectionStateChangedEvent.AddListener(value); }
            remove { _detectionStateChangedEvent.RemoveListener(value); }
        }
    }
}
