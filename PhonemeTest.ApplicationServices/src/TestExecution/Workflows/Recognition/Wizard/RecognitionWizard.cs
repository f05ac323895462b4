/*
 * Runs a phoneme recognition test as a wizard. It registers nine wizard steps with the base
 * wizard, binds to a workflow engine in Initialize, and does all setup when the engine reaches the
 * SequencesReady stage. That setup subscribes to the sequence controller service's events, pushes
 * delay and volume settings into the service, and builds the SPL offset and test logatome
 * collections from the current session template configuration. During playback, stimulus events
 * add entries to a history list, and the last five entries are exposed as a bindable view. A user
 * reaction replaces the newest entry with one that carries the chosen answer. The reaction
 * commands are enabled only while a reaction is required and no stimulus is playing.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Data;
    using System.Windows.Input;
    using Norlebex.Core;
    using Norlebex.Core.Presentation.Collections;
    using Norlebex.Core.Presentation.Commands;
    using Norlebex.PhonemeTest.ApplicationServices.Session;
    using Norlebex.PhonemeTest.ApplicationServices.Settings;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
    using Norlebex.PhonemeTest.Domain;
    using Norlebex.PhonemeTest.Domain.Configuration;
    using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
    using Norlebex.PhonemeTest.Domain.Execution.Recognition;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
    using Engine;

    /// <summary>
    /// Wizard view model that also serves as its own IRecognitionWizardControl, exposing steps,
    /// counters, feedback and commands for binding. Most members read through the base Engine
    /// property, so they are only usable after Initialize.
    /// </summary>
    public class RecognitionWizard
        : WizardBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine,
            RecognitionEngineStage>, IRecognitionWizardControl
    {
        /// <summary>
        /// Only this many of the newest history entries are shown: with 7 entries
        /// GetVisibleElements returns indices 2 to 6, and with 3 entries it returns all three.
        /// </summary>
        private const int PresentedItemsCount = 5;
        /// <summary>
        /// Full history of presented items for the current sequence. OnPlayingStimulusChanged
        /// appends to it, OnCurrentUserReactionChanged replaces its last entry, and
        /// OnCurrentSequenceChanged clears it.
        /// </summary>
        private readonly List<IPresentedRecognitionItem> _logatomesList = new List
            <IPresentedRecognitionItem>();
        private readonly IRecognitionSequenceControllerService _sequenceControllerService;
        private readonly ISessionTemplateConfigurationSelectionService _sessionTemplateConfigurationSelectionService;
        private readonly IGlobalSettings _globalSettings;
        /// <summary>
        /// Groups the six recognition commands so UpdateButtonStates can refresh them together.
        /// CancelCommand and SwitchToTestCommand are not part of it.
        /// </summary>
        private readonly CommandGroup _recognitionCommandGroup;
        private readonly Command _setNotUnderstoodCommand;
        private readonly Command _replayLogatomeCommand;
        private readonly Command<LogatomeType> _selectLogatomeCommand;
        private readonly Command<IRecognitionSequenceInfo> _increaseSpeedCommand;
        private readonly Command<IRecognitionSequenceInfo> _decreaseSpeedCommand;
        private readonly ICommand _toggleInputDataExpanderCommand;
        /// <summary>
        /// Set by Initialize; Dispose uses it to remove the stage handler.
        /// </summary>
        private IRecognitionWorkflowEngine _workflowEngine;
        private bool _isTestCompleted;
        /// <summary>
        /// Replaced with a new view on every update instead of being modified, so the
        /// Notify("PresentedItems") that follows hands bindings a new object.
        /// </summary>
        private ListCollectionView<IPresentedRecognitionItem> _presentedItems;
        /// <summary>
        /// Null until the engine first reaches SequencesReady, then rebuilt each time that stage is
        /// entered.
        /// </summary>
        private Dictionary<LogatomeType, int> _splOffsets;
        /// <summary>
        /// True while more logatomes of the same stimulus are still to come, so only the first
        /// logatome of a multi-logatome stimulus adds a history entry.
        /// </summary>
        private bool _isFollowUpPresentation;
        private bool _isNoTestAvailable;
        /// <summary>
        /// Latched to true once the short criteria are fulfilled, and cleared only when the current
        /// sequence changes.
        /// </summary>
        private bool _isShortTestCompleted;

        private bool _isInstructorExpanderOpen;
        private bool _isInputDataExpanderOpen;
        private RecognitionButtonType _pressedButtonType = RecognitionButtonType.Undefined;

        /// <summary>
        /// The logatomes collection.
        /// </summary>
        private ObservableCollection<IRecognitionLogatomeInfo> _logatomesCollection = new ObservableCollection<IRecognitionLogatomeInfo>();

        /// <summary>
        /// Guards every argument against null but keeps only the three services. The step objects
        /// are handed to AddWizardStep, and its result is stored in the matching typed property.
        /// </summary>
        public RecognitionWizard(InitializingSequencesStep initializingSequencesStep,
            SequencesReadyStep sequencesReadyStep, TrainingReadyStep trainingReadyStep,
            TrainingRunningStep trainingRunningStep, TrainingCompletedStep trainingCompletedStep,
            TestReadyStep testReadyStep, TestRunningStep testRunningStep, TestAbortingStep testAbortingStep,
            TestCompletedStep testCompletedStep, IRecognitionSequenceControllerService sequenceControllerService, ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService, IGlobalSettings globalSettings)
        {
            Guard.ArgumentNotNull(initializingSequencesStep, "initializingSequencesStep");
            Guard.ArgumentNotNull(sequencesReadyStep, "sequencesReadyStep");
            Guard.ArgumentNotNull(trainingReadyStep, "trainingReadyStep");
            Guard.ArgumentNotNull(trainingRunningStep, "trainingRunningStep");
            Guard.ArgumentNotNull(trainingCompletedStep, "trainingCompletedStep");
            Guard.ArgumentNotNull(testReadyStep, "testReadyStep");
            Guard.ArgumentNotNull(testRunningStep, "testRunningStep");
            Guard.ArgumentNotNull(testAbortingStep, "testAbortingStep");
            Guard.ArgumentNotNull(testCompletedStep, "testCompletedStep");
            _sequenceControllerService = Guard.ArgumentNotNull(sequenceControllerService, "sequenceControllerService");
            _sessionTemplateConfigurationSelectionService = Guard.ArgumentNotNull(sessionTemplateConfigurationSelectionService, "sessionTemplateConfigurationSelectionService");
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");

            // Read once here, and the property has no other setter call, so a later change to the
            // global setting has no effect on this wizard.
            ShowFeedbackInTrainingMode = globalSettings.ShowFeedbackInTrainingMode;

            // The input data expander starts open, while the instructor expander is opened later
            // by Initialize.
            IsInputDataExpanderOpen = true;

            // Steps are registered in the order of the workflow, from sequence initialization
            // through training to test completion.
            InitializingSequencesStep = AddWizardStep(initializingSequencesStep);
            SequencesReadyStep = AddWizardStep(sequencesReadyStep);
            TrainingReadyStep = AddWizardStep(trainingReadyStep);
            TrainingRunningStep = AddWizardStep(trainingRunningStep);
            TrainingCompletedStep = AddWizardStep(trainingCompletedStep);
            TestReadyStep = AddWizardStep(testReadyStep);
            TestRunningStep = AddWizardStep(testRunningStep);
            TestAbortingStep = AddWizardStep(testAbortingStep);
            TestCompletedStep = AddWizardStep(testCompletedStep);
            SwitchToTestCommand = new Command(SwitchToTestCommandExecute);
            CancelCommand = new Command(CancelCommandExecute);

            // Each command field is assigned inside the argument list, so the same instance is
            // both stored for its property and placed in the group.
            _recognitionCommandGroup = new CommandGroup(_setNotUnderstoodCommand = new Command(SetNotUnderstood,
                    CanSetNotUnderstood),
                _replayLogatomeCommand = new Command(ReplayLogatome, CanReplayLogatome),
                _selectLogatomeCommand = new Command<LogatomeType>(SelectLogatome, CanSelectLogatome),
                _toggleInputDataExpanderCommand = new Command(ToggleInputDataExpander, CanToggleInputDataExpander),
                _increaseSpeedCommand = new Command<IRecognitionSequenceInfo>(IncreaseSpeed, CanIncreaseSpeed),
                        _decreaseSpeedCommand = new Command<IRecognitionSequenceInfo>(DecreaseSpeed, CanDecreaseSpeed)
                );
        }

        /// <summary>
        /// Removes the handlers added in Initialize and in OnCurrentStageChanged. Because it is
        /// declared with new rather than override, it runs only when called through a
        /// RecognitionWizard-typed reference.
        /// </summary>
        public new void Dispose()
        {
            _sequenceControllerService.PlayingStimulusChanged -= OnPlayingStimulusChanged;
            _sequenceControllerService.PlayingStimulusStatusChanged -= OnPlayingStimulusStatusChanged;
            _sequenceControllerService.CurrentUserReactionResultChanged -= OnCurrentUserReactionChanged;
            _sequenceControllerService.SequenceStopped -= OnSequenceStopped;
            _sequenceControllerService.CurrentSequenceChanged -= OnCurrentSequenceChanged;
            _workflowEngine.CurrentStageChanged -= OnCurrentStageChanged;
        }

        /// <summary>
        /// Stores the engine, hands it to the base through InitializeEngine, opens the instructor
        /// expander, and subscribes to stage changes. It returns this so construction and
        /// initialization can be chained.
        /// </summary>
        public RecognitionWizard Initialize(IRecognitionWorkflowEngine workflowEngine)
        {
            _workflowEngine = workflowEngine;
            InitializeEngine(workflowEngine);
            IsInstructorExpanderOpen = true;
            workflowEngine.CurrentStageChanged += OnCurrentStageChanged;
            return this;
        }

        /// <summary>
        /// Read through the engine on each access, so it reflects whatever sequence info the engine
        /// currently holds.
        /// </summary>
        public IRecognitionSequenceInfo SequenceInfo
        {
            get { return Engine.SequenceInfo; }
        }

        public IInitializingSequencesStep InitializingSequencesStep
        {
            get;
            private set;
        }

        public ISequencesReadyStep SequencesReadyStep
        {
            get;
            private set;
        }

        public ITrainingReadyStep TrainingReadyStep
        {
            get;
            private set;
        }

        public ITrainingRunningStep TrainingRunningStep
        {
            get;
            private set;
        }

        public ITrainingCompletedStep TrainingCompletedStep
        {
            get;
            private set;
        }

        public ITestReadyStep TestReadyStep
        {
            get;
            private set;
        }

        public ITestRunningStep TestRunningStep
        {
            get;
            private set;
        }

        public ITestAbortingStep TestAbortingStep
        {
            get;
            private set;
        }

        public ITestCompletedStep TestCompletedStep
        {
            get;
            private set;
        }

        /// <summary>
        /// Computed when the engine reaches SequencesReady, from whether the configuration allows
        /// creating a test sequence.
        /// </summary>
        public bool IsNoTestAvailable
        {
            get { return _isNoTestAvailable; }
        }

        /// <summary>
        /// Updated only by UpdateIsTestCompleted, which runs on SequencesReady and on each
        /// SequenceStopped.
        /// </summary>
        public bool IsTestCompleted
        {
            get { return _isTestCompleted; }
        }

        public bool IsExact
        {
            get { return Engine.SequenceInfo.Recognition.IsExact; }
        }

        public int NumberOfStimuli
        {
            get { return _sequenceControllerService.NumberOfStimuli; }
        }

        public int StimulusCounter
        {
            get { return _sequenceControllerService.StimulusCounter; }
        }

        /// <summary>
        /// Reads CurrentSequence directly, so accessing it before a sequence exists depends on the
        /// service returning one.
        /// </summary>
        public int ReversalsCounter
        {
            get { return _sequenceControllerService.CurrentSequence.NumberOfReversalsDone; }
        }

        public bool IsShortTestCompleted
        {
            get { return _isShortTestCompleted; }
        }

        /// <summary>
        /// Gives a verdict only when training feedback is shown and a reaction result exists. It
        /// returns null for a replay, compares the chosen item with the expected one when a choice
        /// exists, and otherwise falls through to the not-understood rule.
        /// </summary>
        public bool? IsActualUserReactionCorrect
        {
            get
            {
                if (ShowFeedbackInTrainingMode && _sequenceControllerService != null &&
                    _sequenceControllerService.CurrentUserReactionResult != null)
                {
                    if (_sequenceControllerService.CurrentUserReactionResult.IsReplay)
                    {
                        return null;
                    }
                    if (_sequenceControllerService.CurrentUserReactionResult.Chosen != null)
                    {
                        // For example, a chosen value equal to the expected value gives true, and
                        // any other chosen value gives false.
                        return _sequenceControllerService.CurrentUserReactionResult.Chosen ==
                               _sequenceControllerService.CurrentUserReactionResult.Expected;
                    }
                    // No choice without a replay means "not understood", which counts as correct
                    // only when the expected item is A_a. Otherwise the result is null,
                    // meaning no verdict.
                    if (_sequenceControllerService.CurrentUserReactionResult.Expected ==
                        LogatomeType.A_a)
                    {
                        return true;
                    }
                }
                return null;
            }
        }

        public bool ShowFeedbackInTrainingMode { get; private set; }

        /// <summary>
        /// Null until the first stimulus with a volume level has been presented.
        /// </summary>
        public ListCollectionView<IPresentedRecognitionItem> PresentedItems
        {
            get
            {
                return _presentedItems;
            }
        }

        /// <summary>
        /// Maps each phoneme type from the detection configuration, cast to LogatomeType, to its
        /// SPL level offset.
        /// </summary>
        public Dictionary<LogatomeType, int> SplOffsets
        {
            get
            {
                return _splOffsets;
            }
        }

        /// <summary>
        /// Always the same collection instance, cleared and refilled on SequencesReady, so existing
        /// bindings keep working.
        /// </summary>
        public ObservableCollection<IRecognitionLogatomeInfo> TestLogatomes
        {
            get
            {
                return _logatomesCollection;
            }
        }

        public ICommand SetNotUnderstoodCommand
        {
            get
            {
                return _setNotUnderstoodCommand;
            }
        }

        public ICommand ReplayLogatomeCommand
        {
            get
            {
                return _replayLogatomeCommand;
            }
        }

        public ICommand<LogatomeType> SelectLogatomeCommand
        {
            get
            {
                return _selectLogatomeCommand;
            }
        }

        public ICommand<IRecognitionSequenceInfo> IncreaseSpeedCommand
        {
            get
            {
                return _increaseSpeedCommand;
            }
        }

        public ICommand<IRecognitionSequenceInfo> DecreaseSpeedCommand
        {
            get
            {
                return _decreaseSpeedCommand;
            }
        }

        public Command CancelCommand
        {
            get;
            private set;
        }

        public Command SwitchToTestCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Notifies on every assignment, even when the value does not change.
        /// </summary>
        public RecognitionButtonType PressedButtonType
        {
            get
            {
                return _pressedButtonType;
            }
            set
            {
                _pressedButtonType = value;
                Notify("PressedButtonType");
            }
        }

        public bool IsInstructorExpanderOpen
        {
            get
            {
                return _isInstructorExpanderOpen;
            }
            set
            {
                _isInstructorExpanderOpen = value;
                Notify("IsInstructorExpanderOpen");
            }
        }

        public bool IsInputDataExpanderOpen
        {
            get
            {
                return _isInputDataExpanderOpen;
            }
            set
            {
                _isInputDataExpanderOpen = value;
                Notify("IsInputDataExpanderOpen");
            }
        }

        public ICommand ToggleInputDataExpanderCommand
        {
            get
            {
                return _toggleInputDataExpanderCommand;
            }
        }

        /// <summary>
        /// Formatted in the invariant culture. IncreaseSpeed and DecreaseSpeed notify it after
        /// every attempt, including ones that change nothing.
        /// </summary>
        public string ActualDelay
        {
            get { return Format.ToInvariantString(Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay); }
        }

        public bool HasSecondScreen
        {
            get { return _globalSettings.HasSecondScreen; }
        }

        public int SecondScreenTabletPortNumber
        {
            get { return _globalSettings.SecondScreenTabletPortNumber; }
        }

        /// <summary>
        /// The logatome argument is ignored, so every logatome button shares one condition, the
        /// same one used for not understood.
        /// </summary>
        private bool CanSelectLogatome(LogatomeType logatomeType)
        {
            return Engine.SequenceInfo != null && Engine.SequenceInfo.IsUserReactionRequired && !Engine.SequenceInfo.IsStimulusPlaying;
        }

        /// <summary>
        /// Clearing IsUserReactionRequired before reporting makes the guard reject a second click
        /// on the same stimulus. The button refresh then disables all reaction commands.
        /// </summary>
        private void SelectLogatome(LogatomeType logatomeType)
        {
            if (!CanSelectLogatome(logatomeType))
            {
                return;
            }
            Engine.SequenceInfo.UpdateIsUserReactionRequired(false);
            _sequenceControllerService.ReportUserReaction(logatomeType);
            UpdateButtonStates();
        }

        /// <summary>
        /// Same condition as CanSelectLogatome: a reaction is pending and nothing is playing.
        /// </summary>
        private bool CanSetNotUnderstood(object arg)
        {
            return Engine.SequenceInfo != null && Engine.SequenceInfo.IsUserReactionRequired && !Engine.SequenceInfo.IsStimulusPlaying;
        }

        private void SetNotUnderstood(object obj)
        {
            if (!CanSetNotUnderstood(obj))
            {
                return;
            }
            Engine.SequenceInfo.UpdateIsUserReactionRequired(false);
            // "Not understood" is reported as LogatomeType.A_a, which
            // IsActualUserReactionCorrect relies on.
            _sequenceControllerService.ReportUserReaction(LogatomeType.A_a);
            UpdateButtonStates();
        }

        /// <summary>
        /// Adds a presentation limit to the usual condition. For example, with 2 presentations
        /// allowed, replay is possible while NumberOfPresentations is 0 or 1.
        /// </summary>
        private bool CanReplayLogatome(object arg)
        {
            return Engine.SequenceInfo != null && Engine.SequenceInfo.IsUserReactionRequired && !Engine.SequenceInfo.IsStimulusPlaying && _sequenceControllerService.NumberOfPresentations < Engine.SequenceInfo.Recognition.NumberOfPresentationsAllowed;
        }

        /// <summary>
        /// Like the other reactions, it consumes the pending reaction before asking the service to
        /// replay.
        /// </summary>
        private void ReplayLogatome(object obj)
        {
            if (!CanReplayLogatome(obj))
            {
                return;
            }
            Engine.SequenceInfo.UpdateIsUserReactionRequired(false);
            _sequenceControllerService.Replay();
            UpdateButtonStates();
        }

        private bool CanToggleInstructorExpander(object param)
        {
            return true;
        }

        /// <summary>
        /// Flips IsInstructorExpanderOpen, and the setter raises the change notification.
        /// </summary>
        private void ToggleInstructorExpander(object param)
        {
            if (!CanToggleInstructorExpander(param))
            {
                return;
            }
            IsInstructorExpanderOpen = !IsInstructorExpanderOpen;
        }

        private bool CanToggleInputDataExpander(object param)
        {
            return true;
        }

        private void ToggleInputDataExpander(object param)
        {
            if (!CanToggleInputDataExpander(param))
            {
                return;
            }
            IsInputDataExpanderOpen = !IsInputDataExpanderOpen;
        }

        /// <summary>
        /// Leaves the training part and moves the engine to the test-ready stage.
        /// </summary>
        private void SwitchToTestCommandExecute(object obj)
        {
            Engine.SwitchToTestReady();
        }

        private void CancelCommandExecute(object obj)
        {
            Engine.Cancel();
        }

        /// <summary>
        /// Higher speed means a shorter answer-to-next-output delay, so this is possible only while
        /// the delay is above the configured minimum.
        /// </summary>
        private bool CanIncreaseSpeed(object arg)
        {
            return Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay > CurrentConfiguration.Recognition.MinAnswToOutDelay;
        }

        /// <summary>
        /// The step is RelativeAnswerStep percent of the default delay, and the result is clamped
        /// at the minimum. For example, with a default of 2000, a step of 10, a delay of 500 and a
        /// minimum of 400, the step is 200 and the new delay is max(300, 400) = 400.
        /// </summary>
        private void IncreaseSpeed(object obj)
        {
            if (CanIncreaseSpeed(obj))
            {
                var relativeAnswerStepInMs = CurrentConfiguration.Recognition.AnswerToNextOutputDelayDefault *
                                           CurrentConfiguration.Recognition.RelativeAnswerStep / 100;
                Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay =
                          Math.Max(Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay - relativeAnswerStepInMs,
                            CurrentConfiguration.Recognition.MinAnswToOutDelay);
                // Both delays are copied into the controller service so the next output uses the
                // new timing. The logatome-to-logatome delay is pushed unchanged.
                _sequenceControllerService.AnswerToNextOutputDelay = Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay;
                _sequenceControllerService.LogatomeToLogatomeDelay = Engine.SequenceInfo.Recognition.LogatomeToLogatomeDelay;

                // Both commands are refreshed because moving the delay off one bound can enable
                // the opposite command.
                _increaseSpeedCommand.RaiseCanExecuteChanged();
                _decreaseSpeedCommand.RaiseCanExecuteChanged();
            }
            Notify("ActualDelay");
        }

        /// <summary>
        /// Lower speed means a longer delay, so this is possible only while the delay is below the
        /// configured maximum.
        /// </summary>
        private bool CanDecreaseSpeed(object arg)
        {
            return Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay < CurrentConfiguration.Recognition.MaxAnswToOutDelay;
        }

        /// <summary>
        /// Mirror of IncreaseSpeed. For example, with a step of 200, a delay of 2900 and a maximum
        /// of 3000, the new delay is min(3100, 3000) = 3000.
        /// </summary>
        private void DecreaseSpeed(object obj)
        {
            if (CanDecreaseSpeed(obj))
            {
                var relativeAnswerStepInMs = CurrentConfiguration.Recognition.AnswerToNextOutputDelayDefault *
                                           CurrentConfiguration.Recognition.RelativeAnswerStep / 100;
                Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay =
                           Math.Min(Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay + relativeAnswerStepInMs,
                            CurrentConfiguration.Recognition.MaxAnswToOutDelay);
                _sequenceControllerService.AnswerToNextOutputDelay = Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay;
                _sequenceControllerService.LogatomeToLogatomeDelay = Engine.SequenceInfo.Recognition.LogatomeToLogatomeDelay;

                _increaseSpeedCommand.RaiseCanExecuteChanged();
                _decreaseSpeedCommand.RaiseCanExecuteChanged();
            }
            Notify("ActualDelay");
        }

        /// <summary>
        /// Refreshes the group as a whole and then the three reaction commands individually.
        /// </summary>
        private void UpdateButtonStates()
        {
            _recognitionCommandGroup.RaiseCanExecuteChanged();
            _selectLogatomeCommand.RaiseCanExecuteChanged();
            _setNotUnderstoodCommand.RaiseCanExecuteChanged();
            _replayLogatomeCommand.RaiseCanExecuteChanged();
        }

        private void OnCurrentStageChanged(object sender, EventArgs e)
        {
            // All setup happens when the engine reaches SequencesReady, including event
            // subscription. Handlers are removed before they are added, so reaching that stage
            // again leaves each handler subscribed once.
            if (Engine.CurrentStage != RecognitionEngineStage.SequencesReady)
            {
                return;
            }
            // Recomputed each time this stage is entered and notified for the binding.
            _isNoTestAvailable = !Engine.SequenceInfo.Recognition.IsCreationOfTestSequencePossible;
            Notify("IsNoTestAvailable");
            _sequenceControllerService.PlayingStimulusChanged -= OnPlayingStimulusChanged;
            _sequenceControllerService.PlayingStimulusStatusChanged -= OnPlayingStimulusStatusChanged;
            _sequenceControllerService.CurrentUserReactionResultChanged -= OnCurrentUserReactionChanged;
            _sequenceControllerService.SequenceStopped -= OnSequenceStopped;
            _sequenceControllerService.CurrentSequenceChanged -= OnCurrentSequenceChanged;
            _sequenceControllerService.PlayingStimulusChanged += OnPlayingStimulusChanged;
            _sequenceControllerService.PlayingStimulusStatusChanged += OnPlayingStimulusStatusChanged;
            _sequenceControllerService.CurrentUserReactionResultChanged += OnCurrentUserReactionChanged;
            _sequenceControllerService.SequenceStopped += OnSequenceStopped;
            _sequenceControllerService.CurrentSequenceChanged += OnCurrentSequenceChanged;

            // The sequence settings are pushed into the service before playback starts, so the
            // service uses the values chosen for this sequence.
            _sequenceControllerService.VolumeLevelOffset = Engine.SequenceInfo.Recognition.VolumeLevelOffset;
            _sequenceControllerService.AnswerToNextOutputDelay = Engine.SequenceInfo.Recognition.AnswerToNextOutputDelay;
            _sequenceControllerService.LogatomeToLogatomeDelay = Engine.SequenceInfo.Recognition.LogatomeToLogatomeDelay;
            _sequenceControllerService.NumberOfLogatomesPerStimulus = Engine.SequenceInfo.Recognition.NumberOfLogatomesPerStimulus;

            // A fresh dictionary is built each time. Dictionary.Add throws ArgumentException if
            // two phonemes have the same type.
            _splOffsets = new Dictionary<LogatomeType, int>();
            foreach (IPhonemeInfo info in _sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.Phonemes)
            {
                _splOffsets.Add((LogatomeType)info.PhonemeType, info.LevelSplOffset);
            }
            Notify("SplOffsets");
            // Cleared before refilling, so entering this stage again does not duplicate entries.
            _logatomesCollection.Clear();
            foreach (IRecognitionLogatomeInfo info in _sessionTemplateConfigurationSelectionService.Configurations.Current.Recognition.TestConfiguration.SequenceTemplate.Logatomes)
            {
                // Only items of type TestStimulus are offered as selectable test logatomes, and other
                // template items are skipped.
                if (info.ItemType == RecognitionItemType.TestStimulus)
                {
                    _logatomesCollection.Add(info);
                }
            }
            Notify("TestLogatomes");
            Notify("SequenceInfo");

            // Recomputed here so a sequence that is already completed is reported as soon as setup
            // runs.
            UpdateIsTestCompleted();
        }

        /// <summary>
        /// Read through the selection service on each access, so it follows any change of the
        /// current configuration.
        /// </summary>
        private ISessionTemplateConfiguration CurrentConfiguration
        {
            get { return _sessionTemplateConfigurationSelectionService.Configurations.Current; }
        }

        /// <summary>
        /// Completion is checked when a sequence stops, and the follow-up flag is reset so the next
        /// stimulus starts a new history entry.
        /// </summary>
        private void OnSequenceStopped(object sender, EventArgs e)
        {
            UpdateIsTestCompleted();
            _isFollowUpPresentation = false;
        }

        /// <summary>
        /// Latches short-test completion, refreshes the counters and buttons, adds a history entry
        /// for a new stimulus, and finally works out whether the next logatome is a follow-up of
        /// the same stimulus.
        /// </summary>
        private void OnPlayingStimulusChanged(object sender, EventArgs e)
        {
            if (_sequenceControllerService.CurrentSequence.IsShortCriteriaFulfilled())
            {
                _isShortTestCompleted = true;
                Notify("IsShortTestCompleted");
            }
            Notify("NumberOfStimuli");
            Notify("StimulusCounter");
            Notify("ReversalsCounter");

            UpdateButtonStates();

            // Only the first logatome of a stimulus that has a volume level adds an entry.
            // Follow-up logatomes and stimuli without a level leave the history unchanged.
            if (!_isFollowUpPresentation && _sequenceControllerService != null && _sequenceControllerService.PlayingStimulus != null)
            {
                if (_sequenceControllerService.PlayingStimulus.VolumeLevel != null)
                    {
                     _logatomesList.Add(CreateNewPresentedRecognitionItem());
                    // GetRange returns a new list, so the view is built over a snapshot of the
                    // newest items and later changes to the history list do not show through it.
                    _presentedItems = new ListCollectionView<IPresentedRecognitionItem>(GetVisibleElements());
                    _presentedItems.MoveCurrentToLast();
                    Notify("PresentedItems");
                }
            }

            // For example, with NumberOfLogatomesPerStimulus of 3, the flag stays set while
            // NumberOfLogatomesPerStimulusPlayed is 0 or 1 and clears at 2.
            _isFollowUpPresentation = _sequenceControllerService.NumberOfLogatomesPerStimulusPlayed < _sequenceControllerService.NumberOfLogatomesPerStimulus - 1;
        }

        /// <summary>
        /// Builds an entry for the playing logatome with no chosen answer yet. It returns null when
        /// there is no volume level, which the caller has already excluded.
        /// </summary>
        private PresentedRecognitionItem CreateNewPresentedRecognitionItem()
        {
            var volumeLevel = _sequenceControllerService.PlayingStimulus.VolumeLevel;
            return volumeLevel != null
                    ? new PresentedRecognitionItem(((IRecognitionLogatomeStimulus)_sequenceControllerService.PlayingStimulus).LogatomeType,
                            _sequenceControllerService.PlayingStimulus.VolumeLevel.Value, null)
                    : null;
        }

        /// <summary>
        /// Returns at most PresentedItemsCount of the newest entries, in playback order. An empty
        /// history gives an empty list.
        /// </summary>
        private IList GetVisibleElements()
        {
            return _logatomesList.Count >= PresentedItemsCount
                ? _logatomesList.GetRange(_logatomesList.Count - PresentedItemsCount, PresentedItemsCount)
                : _logatomesList.GetRange(0, _logatomesList.Count);
        }

        /// <summary>
        /// Passes the reaction to the sequence info, then replaces the newest history entry with
        /// one that carries the chosen answer. This relies on OnPlayingStimulusChanged having added
        /// that entry for the playing stimulus.
        /// </summary>
        private void OnCurrentUserReactionChanged(object sender, EventArgs e)
        {
            Engine.SequenceInfo.UpdateUserReaction(_sequenceControllerService.CurrentUserReactionResult);

            if (_sequenceControllerService != null && _sequenceControllerService.PlayingStimulus != null)
            {
                var volumeLevel = _sequenceControllerService.PlayingStimulus.VolumeLevel;
                if (volumeLevel != null && _sequenceControllerService.CurrentUserReactionResult != null)
                {
                    _logatomesList.RemoveAt(_logatomesList.Count - 1);
                    _logatomesList.Add(CreateNewChosenPresentedRecognitionItem());
                    _presentedItems = new ListCollectionView<IPresentedRecognitionItem>(GetVisibleElements());
                    _presentedItems.MoveCurrentToLast();
                    if (_sequenceControllerService.CurrentUserReactionResult != null)
                    {
                        if (_sequenceControllerService.CurrentUserReactionResult.Chosen != null)
                        {
                            // The chosen LogatomeType is cast straight to RecognitionButtonType,
                            // so the two enums must keep matching values. A replay maps to Repeat,
                            // and anything else maps to Undefined.
                            PressedButtonType = (RecognitionButtonType)_sequenceControllerService.CurrentUserReactionResult.Chosen.Value;
                        }
                        else if(_sequenceControllerService.CurrentUserReactionResult.IsReplay)
                        {
                            PressedButtonType = RecognitionButtonType.Repeat;
                        }
                        else
                        {
                            PressedButtonType = RecognitionButtonType.Undefined;
                        }
                    }
                    else
                    {
                        PressedButtonType = RecognitionButtonType.Undefined;
                    }
                    Notify("PresentedItems");
                }
            }

            // A reaction ends the current stimulus, so the next playing-stimulus event adds a new
            // history entry.
            _isFollowUpPresentation = false;

            // Feedback is notified only when training feedback is on, because
            // IsActualUserReactionCorrect always returns null otherwise.
            if (ShowFeedbackInTrainingMode)
            {
                Notify("IsActualUserReactionCorrect");
            }
        }

        private PresentedRecognitionItem CreateNewChosenPresentedRecognitionItem()
        {
            var volumeLevel = _sequenceControllerService.PlayingStimulus.VolumeLevel;
            return volumeLevel != null
                ? new PresentedRecognitionItem(((IRecognitionLogatomeStimulus)_sequenceControllerService.PlayingStimulus).LogatomeType,
                    _sequenceControllerService.PlayingStimulus.VolumeLevel.Value, _sequenceControllerService.CurrentUserReactionResult.Chosen)
                : null;
        }

        /// <summary>
        /// Marks the stimulus as playing only for the Started status. It clears the highlighted
        /// button and refreshes the buttons, which disables the reaction commands while audio
        /// plays.
        /// </summary>
        private void OnPlayingStimulusStatusChanged(object sender, StimulusPlayStatusChangedEventArgs e)
        {
            Engine.SequenceInfo.UpdateIsStimulusPlaying(e.StimulusPlayStatus == StimulusPlayStatus.Started);
            PressedButtonType = RecognitionButtonType.Undefined;
            UpdateButtonStates();
        }

        /// <summary>
        /// A new sequence starts with an empty history and clears the short-test completion latch.
        /// The existing PresentedItems view stays until the next stimulus rebuilds it.
        /// </summary>
        private void OnCurrentSequenceChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
            _logatomesList.Clear();
            _isFollowUpPresentation = false;
            _isShortTestCompleted = false;
            Notify("IsShortTestCompleted");
        }

        /// <summary>
        /// The test counts as completed when the sequence info reports exact or short completion,
        /// and as not completed when there is no sequence info.
        /// </summary>
        private void UpdateIsTestCompleted()
        {
            var testCompleted = Engine.SequenceInfo != null &&
                                (Engine.SequenceInfo.IsCompletedExact ||
                                 Engine.SequenceInfo.IsCompletedShort);
            _isTestCompleted = testCompleted;
            Notify("IsTestCompleted");
        }

        /// <summary>
        /// Read from the engine on each access.
        /// </summary>
        public bool IsInTrainingMode
        {
            get { return Engine.IsInTrainingMode; }
        }
    }
}
