/*
 * Bridges remote-interface callers to the distinction test state service, which this class reaches
 * only through the application thread dispatcher. Every public member wraps its work in a delegate
 * given to IApplicationThreadContextDispatcher, which supplies the container used to resolve the
 * service or the translation manager. The getters turn the service's settings or translated
 * strings into plain transfer objects and return them. The constructor subscribes to the service's
 * SettingsUpdated event, and each update is raised again through DistinctionStateChanged to any
 * listeners, such as a hub, that have attached.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System;
    using Library.Presentation.Localization;
    using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
    using Norlebex.PhonemeTest.Domain;
    using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;
    using Core.Threading;
    using Core.Presentation.Localization;

    /// <summary>
    /// Keeps no test state of its own. The dispatcher and the relay event are its only fields, so
    /// every read goes back to the service.
    /// </summary>
    public class DistinctionStateDispatchHelper : IDistinctionStateDispatchHelper
    {
        private readonly IApplicationThreadContextDispatcher _contextDispatcher;

        /// <summary>
        /// Holds the listeners of DistinctionStateChanged. The add and remove accessors and the
        /// relay handler all go through it, so listeners never attach to the service directly.
        /// </summary>
        private readonly ThreadSafeEvent _distinctionStateChangedEvent = new ThreadSafeEvent();

        public DistinctionStateDispatchHelper(IApplicationThreadContextDispatcher contextDispatcher)
        {
            this._contextDispatcher = contextDispatcher;

            // Subscribes on the application thread. The field must be assigned on the line before,
            // because this call goes through it.
            this._contextDispatcher.ExecuteOnApplicationThread(this.RegisterForEventOnGuiThread);
        }

        /// <summary>
        /// Has the container-to-object shape so it fits the dispatcher. The null it returns carries
        /// nothing and is discarded.
        /// </summary>
        private object RegisterForEventOnGuiThread(IContainer container)
        {
            var distinctionStateService = container.Resolve<IDistinctionStateService>();
            distinctionStateService.SettingsUpdated += this.DistinctionStateServiceSettingsUpdated;
            return null;
        }

        public DistinctionData GetDistinctionData()
        {
            // Both resolving the service and reading Settings happen inside the delegate, so the
            // snapshot is built on the application thread and the caller gets back the finished
            // DistinctionData.
            return this._contextDispatcher.ExecuteOnApplicationThread(c =>
            {
                return this.ConvertToDistinctionData(c.Resolve<IDistinctionStateService>().Settings);
            });
        }

        public DistinctionText GetDistinctionText()
        {
            return this._contextDispatcher.ExecuteOnApplicationThread(c =>
            {
                // Each request translates the full set again, and nothing is cached here.
                return this.ConvertToDistinctionText(c.Resolve<ITranslationManager>());
            });
        }

        private DistinctionData ConvertToDistinctionData(IDistinctionStateSettings settings)
        {

            // Copies each settings item into a new DistinctionItem, so the result holds values
            // rather than the service's item objects. An empty DistinctionItems gives an empty
            // Items list, and a null one makes foreach throw.
            var items = new System.Collections.Generic.List<IDistinctionItem>();

            foreach (var item in settings.DistinctionItems)
            {
                var distinctionItem = new DistinctionItem
                {
                    ItemType = item.ItemType,
                    ItemTypeName = item.ItemTypeName,
                    IsCorrect = item.IsCorrect,
                    IsWrong = item.IsWrong,
                    IsRemotePressed = item.IsRemotePressed
                };

                items.Add(distinctionItem);
            }

            // InfoType is sent as the enum member name, for example "SoundPlaying", so renaming a
            // DistinctionTestInfoType member changes what clients receive.
            var distinction = new DistinctionData
            {
                IsSequenceRunning = settings.IsSequenceRunning,
                IsTraining = settings.IsTraining,
                Items = items,
                ActualItem = settings.ActualItem,
                InfoType = this.GetInfoType(settings).ToString(),
                IsRepeatEnabled = settings.IsRepeatEnabled,
                Progress = settings.Progress,
                DistinctionEngineStage = settings.DistinctionEngineStage
            };

            return distinction;
        }

        private DistinctionText ConvertToDistinctionText(ITranslationManager translationManager)
        {
            // Each property is one translated key. TestRunningHelp and TestAbortingHelp join two
            // translations with a single space. TestCompletedHelp reuses the Enter instruction
            // that also ends TestAbortingHelp.
            var distinctionText = new DistinctionText
            {
                RepeatButton = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Recognition.Repeat"),
                StartTrainingButton = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.StartTraining"),
                StartTestButton = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.StartTest"),
                StartTestHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.HandOverMouseInstruction"),
                TrainingMode = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TrainingModeStatus"),
                SoundPlaying = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.SoundIsPlaying"),
                UserAnswerRequired = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.UserReactionRequired.Distinction"),
                UserAnswerCorrect = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.CorrectAnswer"),
                UserAnswerWrong = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.WrongAnswer"),
                TestCompleted = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestCompleted"),
                TestAborting = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAborting"),
                TestRunningHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.AbortTestShortcut") + " " + translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.AbortTest"),
                TestAbortingHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEsc") + " " + translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEnter"),
                TestCompletedHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEnter"),
                TestIntroductionTitle = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.DistinctionHelpTitle"),
                TestIntroduction1 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Distinction.Instruction1"),
                TestIntroduction2 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Distinction.Instruction2"),
                TestIntroduction3 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Distinction.Instruction3"),
                HandOverControl = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.HandOverMouse")
            };

            return distinctionText;
        }

        /// <summary>
        /// Chooses one status by fixed priority: sound playing, then answer required, then correct,
        /// then wrong, and otherwise EmptyInfo. For example, IsSoundPlaying and IsCorrectAnswer
        /// both true gives SoundPlaying, and all four false gives EmptyInfo.
        /// </summary>
        private DistinctionTestInfoType GetInfoType(IDistinctionStateSettings settings)
        {
            DistinctionTestInfoType infoType = DistinctionTestInfoType.EmptyInfo;

            if (settings.IsSoundPlaying)
            {
                infoType = DistinctionTestInfoType.SoundPlaying;
            }
            else if (settings.IsUserAnswerRequired)
            {
                infoType = DistinctionTestInfoType.UserAnswerRequired;
            }
            else if (settings.IsCorrectAnswer)
            {
                infoType = DistinctionTestInfoType.CorrectAnswer;
            }
            else if (settings.IsWrongAnswer)
            {
                infoType = DistinctionTestInfoType.WrongAnswer;
            }

            return infoType;
        }

        public void StartTraining()
        {
            // Each command resolves the service inside the delegate, so the service call runs on
            // the application thread. The null return exists only because the dispatcher call is
            // generic over a result type.
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDistinctionStateService>().StartTraining(); return null; });
        }

        public void StartTest()
        {
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDistinctionStateService>().StartTest(); return null; });
        }

        public void Cancel()
        {
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDistinctionStateService>().Cancel(); return null; });
        }

        public void Repeat()
        {
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDistinctionStateService>().Repeat(); return null; });
        }

        public void ReportUserReaction(IDistinctionItem distinctionItem)
        {
            // Only ItemType reaches the service, and the item's flags are ignored. The item is
            // first dereferenced inside the delegate, so a null argument fails when the delegate
            // runs.
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IDistinctionStateService>().ReportUserReaction(distinctionItem.ItemType); return null; });
        }

        /// <summary>
        /// Attached to the service's SettingsUpdated. It raises the event again with this helper as
        /// sender and passes the original EventArgs through, so listeners do not see which service
        /// object raised it.
        /// </summary>
        public void DistinctionStateServiceSettingsUpdated(object sender, EventArgs e)
        {
            this._distinctionStateChangedEvent.Fire(this, e);
        }

        /// <summary>
        /// The custom accessors store listeners in the ThreadSafeEvent instead of a
        /// compiler-generated delegate field.
        /// </summary>
        public event EventHandler DistinctionStateChanged
        {
            add { this._distinctionStateChangedEvent.AddListener(value); }
            remove { this._distinctionStateChangedEvent.RemoveListener(value); }
        }
    }
}
