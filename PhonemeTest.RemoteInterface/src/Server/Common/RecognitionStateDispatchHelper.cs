/*
 * Gives remote callers access to the recognition test state service, reaching it only through
 * delegates that the application thread dispatcher runs with its container. Reads produce
 * RecognitionData and RecognitionText snapshots built on that thread. Commands such as StartTest
 * or ReportUserReaction forward to the service the same way. The constructor subscribes to the
 * service's SettingsUpdated event, and every update is raised again as RecognitionStateChanged for
 * attached listeners such as the recognition hub.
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
    /// The dispatcher and the relay event are its only fields, so each read goes back to the
    /// service rather than to a cached copy.
    /// </summary>
    public class RecognitionStateDispatchHelper : IRecognitionStateDispatchHelper
    {
        private readonly IApplicationThreadContextDispatcher _contextDispatcher;

        /// <summary>
        /// The listener store behind RecognitionStateChanged. The relay handler fires it, and the
        /// event accessors add to it and remove from it.
        /// </summary>
        private readonly ThreadSafeEvent _recognitionStateChangedEvent = new ThreadSafeEvent();

        public RecognitionStateDispatchHelper(IApplicationThreadContextDispatcher contextDispatcher)
        {
            this._contextDispatcher = contextDispatcher;

            // Registers the relay handler on the application thread. This uses the field set just
            // above, so the order of these two statements matters.
            this._contextDispatcher.ExecuteOnApplicationThread(this.RegisterForEventOnGuiThread);
        }

        /// <summary>
        /// Matches the dispatcher's function shape. Its null return value is not used.
        /// </summary>
        private object RegisterForEventOnGuiThread(IContainer container)
        {
            var recognitionStateService = container.Resolve<IRecognitionStateService>();
            recognitionStateService.SettingsUpdated += this.RecognitionStateServiceSettingsUpdated;
            return null;
        }

        public RecognitionData GetRecognitionData()
        {
            // The service lookup and the read of Settings both run inside the delegate, so the
            // conversion happens on the application thread and its result comes back through the
            // dispatcher.
            return this._contextDispatcher.ExecuteOnApplicationThread(c =>
            {
                return this.ConvertToRecognitionData(c.Resolve<IRecognitionStateService>().Settings);
            });
        }

        public RecognitionText GetRecognitionText()
        {
            return this._contextDispatcher.ExecuteOnApplicationThread(c =>
            {
                // The whole text set is translated again on every call.
                return this.ConvertToRecognitionText(c.Resolve<ITranslationManager>());
            });
        }

        private RecognitionData ConvertToRecognitionData(IRecognitionStateSettings settings)
        {
            // Builds a fresh list of new RecognitionItem copies, one for each settings item. No
            // recognition items gives an empty Items list, while a null collection makes foreach
            // throw.
            var items = new System.Collections.Generic.List<IRecognitionItem>();

            foreach (var item in settings.RecognitionItems)
            {
                var recognitionItem = new RecognitionItem
                {
                    LogatomeType = item.LogatomeType,
                    LogatomeTypeName = item.LogatomeTypeName,
                    IsCorrect = item.IsCorrect,
                    IsWrong = item.IsWrong,
                    IsRemotePressed = item.IsRemotePressed
                };

                items.Add(recognitionItem);
            }

            // Unlike the distinction data, this has no ActualItem. InfoType carries the enum
            // member name as a string, for example "UserAnswerRequired".
            var recognition = new RecognitionData
            {
                IsSequenceRunning = settings.IsSequenceRunning,
                IsTraining = settings.IsTraining,
                Items = items,
                InfoType = this.GetInfoType(settings).ToString(),
                IsRepeatEnabled = settings.IsRepeatEnabled,
                Progress = settings.Progress,
                RecognitionEngineStage = settings.RecognitionEngineStage
            };

            return recognition;
        }

        private RecognitionText ConvertToRecognitionText(ITranslationManager translationManager)
        {
            // One key per property, with a few composed values. TestRunningHelp and
            // TestAbortingHelp join two translations with a space. TestIntroduction3 takes the
            // Instruction4 key and TestIntroduction4 takes the Instruction3 key.
            var recognitionText = new RecognitionText
            {
                RepeatButton = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Recognition.Repeat"),
                StartTrainingButton = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.StartTraining"),
                StartTestButton = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.StartTest"),
                StartTestHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.HandOverMouseInstruction"),
                TrainingMode = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TrainingModeStatus"),
                SoundPlaying = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.SoundIsPlaying"),
                UserAnswerRequired = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.UserReactionRequired.Recognition"),
                UserAnswerCorrect = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.CorrectAnswer"),
                UserAnswerWrong = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.WrongAnswer"),
                TestCompleted = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestCompleted"),
                TestAborting = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAborting"),
                TestRunningHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.AbortTestShortcut") + " " + translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.AbortTest"),
                TestAbortingHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEsc") + " " + translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEnter"),
                TestCompletedHelp = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.TestAbortingInstructionEnter"),
                TestIntroductionTitle = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.RecognitionHelpTitle"),
                TestIntroduction1 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Recognition.Instruction1") + " A" + translationManager.TranslateEnum(LogatomeType.ASa) + "A ",
                TestIntroduction2 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Recognition.Instruction2") + ": A" + translationManager.TranslateEnum(LogatomeType.ASa) + "A" + " = " + translationManager.TranslateEnum(LogatomeType.ASa),
                TestIntroduction3 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Recognition.Instruction4"),
                TestIntroduction4 = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.Recognition.Instruction3"),
                HandOverControl = translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.HandOverMouse")
            };

            return recognitionText;
        }

        /// <summary>
        /// Only the first true flag counts, checked in this order: sound playing, answer required,
        /// correct, wrong. For example, IsUserAnswerRequired and IsWrongAnswer both true yields
        /// UserAnswerRequired, and no flag set yields EmptyInfo.
        /// </summary>
        private RecognitionTestInfoType GetInfoType(IRecognitionStateSettings settings)
        {
            RecognitionTestInfoType infoType = RecognitionTestInfoType.EmptyInfo;

            if (settings.IsSoundPlaying)
            {
                infoType = RecognitionTestInfoType.SoundPlaying;
            }
            else if (settings.IsUserAnswerRequired)
            {
                infoType = RecognitionTestInfoType.UserAnswerRequired;
            }
            else if (settings.IsCorrectAnswer)
            {
                infoType = RecognitionTestInfoType.CorrectAnswer;
            }
            else if (settings.IsWrongAnswer)
            {
                infoType = RecognitionTestInfoType.WrongAnswer;
            }

            return infoType;
        }

        public void Repeat()
        {
            // Every command resolves the service inside the delegate, so it runs on the
            // application thread. The null return only satisfies the generic result type of the
            // dispatcher call.
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IRecognitionStateService>().Repeat(); return null; });
        }

        public void StartTraining()
        {
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IRecognitionStateService>().StartTraining(); return null; });
        }

        public void StartTest()
        {
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IRecognitionStateService>().StartTest(); return null; });
        }

        public void Cancel()
        {
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IRecognitionStateService>().Cancel(); return null; });
        }

        public void ReportUserReaction(IRecognitionItem recognitionItem)
        {
            // Forwards just LogatomeType, and the item's other properties play no part. The
            // argument is read inside the delegate, so a null item fails when the delegate runs.
            this._contextDispatcher.ExecuteOnApplicationThread<object>(c => { c.Resolve<IRecognitionStateService>().ReportUserReaction(recognitionItem.LogatomeType); return null; });
        }

        /// <summary>
        /// Handler attached to the service's SettingsUpdated. It fires the relay with this helper
        /// as sender and passes the original EventArgs through unchanged.
        /// </summary>
        public void RecognitionStateServiceSettingsUpdated(object sender, EventArgs e)
        {
            this._recognitionStateChangedEvent.Fire(this, e);
        }

        /// <summary>
        /// The accessors route subscriptions into the ThreadSafeEvent rather than a field-like
        /// event.
        /// </summary>
        public event EventHandler RecognitionStateChanged
        {
            add { this._recognitionStateChangedEvent.AddListener(value); }
            remove { this._recognitionStateChangedEvent.RemoveListener(value); }
        }
    }
}
