/*
 * Drives the phoneme distinction test screen as a wizard. The workflow engine moves through
 * stages, and the engine steps are registered as wizard steps. When the engine reaches
 * SequencesReady, the wizard rebuilds its per-sequence state from the engine's distinction and
 * pushes playback settings into the sequence controller service. It then listens to that service's
 * playback and reaction events to keep the presented-item history, the per-position block items
 * and the command availability in step. Commands let the operator mark an answer, repeat a block,
 * change the playback speed within configured limits, switch to the test and cancel.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;
    using Library.Presentation.Workflows.Wizards;
    using Core;
    using Core.Presentation.Collections;
    using Core.Presentation.Commands;
    using Domain;
    using Domain.Configuration;
    using Domain.Execution.Distinction;
    using ApplicationServices.Session;
    using ApplicationServices.Settings;
    using TestExecution.Stimulus;
    using Engine;

    public class DistinctionWizard : WizardBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, IDistinctionWizardControl, IDistinctionWizard, IDisposable
    {
        /// <summary>
        /// Upper bound on how many of the most recent presented items the PresentedItems view
        /// shows.
        /// </summary>
        private const int VisiblePresentedItemsCount = 5;
        /// <summary>
        /// One info object per sequence of the engine's distinction. It is cleared and refilled
        /// each time the engine enters SequencesReady, so references held by bindings go stale
        /// after that point.
        /// </summary>
        private readonly List<IDistinctionSequenceInfo> _sequenceInfos = new List<IDistinctionSequenceInfo>();
        private readonly IDistinctionSequenceControllerService _sequenceControllerService;
        private readonly ISessionTemplateConfigurationSelectionService _sessionTemplateConfigurationSelectionService;
        private readonly IGlobalSettings _globalSettings;

        /// <summary>
        /// Groups the five operator commands so OnCurrentSequenceChanged can re-evaluate them all
        /// with one call.
        /// </summary>
        private readonly CommandGroup _distinctionCommandGroup;

        private readonly Command _markAsTestPhonemeCommand;
        private readonly Command _repeatBlockCommand;
        private readonly Command<IDistinctionSequenceInfo> _increaseSpeedCommand;
        private readonly Command<IDistinctionSequenceInfo> _decreaseSpeedCommand;
        private readonly ICommand _toggleInputDataExpanderCommand;

        /// <summary>
        /// Set only by Initialize; Dispose also reads it.
        /// </summary>
        private IDistinctionWorkflowEngine _workflowEngine;
        private bool _isTestCompleted;

        /// <summary>
        /// Replaced with a new view on every presented or answered stimulus rather than updated in
        /// place, so consumers must re-read PresentedItems after its change notification.
        /// </summary>
        private ListCollectionView<IPresentedDistincionItem> _presentedItems;

        /// <summary>
        /// True when the last SequencesReady pass found no sequences in the distinction.
        /// </summary>
        private bool _isNoTestAvailable;

        /// <summary>
        /// Maps each detection phoneme type of the current configuration to its level SPL offset.
        /// It is rebuilt on SequencesReady.
        /// </summary>
        private Dictionary<PhonemeType, int> _splOffsets;

        /// <summary>
        /// One entry per stimulus position in a block, indexed by the zero-based position. Its
        /// IsPlaying flag follows playback status.
        /// </summary>
        private IList<IDistinctionSequenceBlockItem> _distinctionSequenceBlockItems;

        /// <summary>
        /// Starts as Undefined, is set from the chosen reaction, and goes back to Undefined
        /// whenever a stimulus starts or stops playing.
        /// </summary>
        private DistinctionButtonType _pressedButtonType = DistinctionButtonType.Undefined;

        /// <summary>
        /// Gate for marking an answer and repeating a block. It is true only between a block
        /// finishing and the next block start, reaction or sequence change.
        /// </summary>
        private bool _isUserReactionRequired;

        /// <summary>
        /// Full history of presented items for the current sequence, newest last. It is cleared
        /// when the sequence changes or stops.
        /// </summary>
        private readonly List<IPresentedDistincionItem> _allPresentedItems = new List<IPresentedDistincionItem>();

        private bool _isInstructorExpanderOpen;
        private bool _isInputDataExpanderOpen;

        /// <summary>
        /// All ten steps and three services are required, and Guard rejects null arguments. Only
        /// the services are kept in fields; each step is passed to AddWizardStep and exposed
        /// through its interface-typed property.
        /// </summary>
        public DistinctionWizard(
            InitializingSequencesStep initializingSequencesStep,
            SequencesReadyStep sequencesReadyStep,
            TrainingReadyStep trainingReadyStep,
            TrainingRunningStep trainingRunningStep,
            TrainingCompletedStep trainingCompletedStep,
            TestReadyStep testReadyStep,
            TestRunningStep testRunningStep,
            TestAbortingStep testAbortingStep,
            TestCompletedStep testCompletedStep,
            NextSequenceStep nextSequenceStep,
            IDistinctionSequenceControllerService sequenceControllerService,
            ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService,
            IGlobalSettings globalSettings)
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
            Guard.ArgumentNotNull(nextSequenceStep, "nextSequenceStep");
            this._sequenceControllerService = Guard.ArgumentNotNull(sequenceControllerService, "sequenceControllerService");
            this._sessionTemplateConfigurationSelectionService = Guard.ArgumentNotNull(sessionTemplateConfigurationSelectionService, "sessionTemplateConfigurationSelectionService");
            this._globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            // Copied once at construction, so a later change to the global setting does not affect
            // an existing wizard.
            ShowFeedbackInTrainingMode = globalSettings.ShowFeedbackInTrainingMode;

            // The input data expander starts open. Initialize opens the instructor expander.
            IsInputDataExpanderOpen = true;

            // Steps are registered in the order of the engine stages, from sequence initialisation
            // through training and test to the next sequence.
            InitializingSequencesStep = AddWizardStep(initializingSequencesStep);
            SequencesReadyStep = AddWizardStep(sequencesReadyStep);
            TrainingReadyStep = AddWizardStep(trainingReadyStep);
            TrainingRunningStep = AddWizardStep(trainingRunningStep);
            TrainingCompletedStep = AddWizardStep(trainingCompletedStep);
            TestReadyStep = AddWizardStep(testReadyStep);
            TestRunningStep = AddWizardStep(testRunningStep);
            TestAbortingStep = AddWizardStep(testAbortingStep);
            TestCompletedStep = AddWizardStep(testCompletedStep);
            NextSequenceStep = AddWizardStep(nextSequenceStep);

            this.SwitchToTestCommand = new Command(SwitchToTestCommandExecute);
            this.CancelCommand = new Command(CancelCommandExecute);

            // Each command pairs an action with a can-execute check. The checks read
            // _isUserReactionRequired and the engine's delays, so handlers that change those
            // values must raise CanExecuteChanged.
            this._distinctionCommandGroup = new CommandGroup(
                _markAsTestPhonemeCommand = new Command(this.MarkAsTestPhoneme, this.CanMarkAsTestPhoneme),
                _repeatBlockCommand = new Command(this.RepeatBlock, this.CanRepeatBlock),
                _toggleInputDataExpanderCommand = new Command(this.ToggleInputDataExpander, this.CanToggleInputDataExpander),
                _increaseSpeedCommand = new Command<IDistinctionSequenceInfo>(this.IncreaseSpeed, this.CanIncreaseSpeed),
                _decreaseSpeedCommand = new Command<IDistinctionSequenceInfo>(this.DecreaseSpeed, this.CanDecreaseSpeed));
        }

        /// <summary>
        /// Detaches every handler OnCurrentStageChanged attaches, plus the stage handler from
        /// Initialize. Initialize must have run first, because this reads the engine it stored.
        /// </summary>
        public void Dispose()
        {
            this._sequenceControllerService.PlayingStimulusChanged -= this.OnPlayingStimulusChanged;
            this._sequenceControllerService.PlayingStimulusStatusChanged -= this.OnPlayingStimulusStatusChanged;
            this._sequenceControllerService.CurrentUserReactionResultChanged -= this.OnCurrentUserReactionChanged;
            this._sequenceControllerService.SequenceStopped -= this.OnSequenceStopped;
            this._sequenceControllerService.CurrentSequenceChanged -= this.OnCurrentSequenceChanged;
            this._sequenceControllerService.PlayingBlockStarted -= this.OnPlayingBlockStarted;
            this._sequenceControllerService.PlayingBlockFinished -= this.OnPlayingBlockFinished;
            this._workflowEngine.CurrentStageChanged -= this.OnCurrentStageChanged;
        }

        /// <summary>
        /// Must be called once after construction and before the wizard is used. It hands the
        /// engine to the base wizard, opens the instructor expander and starts listening for stage
        /// changes, which is where all sequence setup happens. It returns this so it can be chained
        /// after construction.
        /// </summary>
        public DistinctionWizard Initialize(IDistinctionWorkflowEngine workflowEngine)
        {
            this._workflowEngine = workflowEngine;
            this.InitializeEngine(workflowEngine);

            IsInstructorExpanderOpen = true;

            workflowEngine.CurrentStageChanged += this.OnCurrentStageChanged;

            return this;
        }

        public IInitializingSequencesStep InitializingSequencesStep { get; private set; }

        public ISequencesReadyStep SequencesReadyStep { get; private set; }

        public ITrainingReadyStep TrainingReadyStep { get; private set; }

        public ITrainingRunningStep TrainingRunningStep { get; private set; }

        public ITrainingCompletedStep TrainingCompletedStep { get; private set; }

        public ITestReadyStep TestReadyStep { get; private set; }

        public ITestRunningStep TestRunningStep { get; private set; }

        public ITestAbortingStep TestAbortingStep { get; private set; }

        public ITestCompletedStep TestCompletedStep { get; private set; }

        public INextSequenceStep NextSequenceStep { get; private set; }

        public IEnumerable<IDistinctionSequenceInfo> SequenceInfos { get { return this._sequenceInfos; } }

        /// <summary>
        /// Returns the first sequence's info. With no sequences, the List indexer throws
        /// ArgumentOutOfRangeException; IsNoTestAvailable reports that case beforehand.
        /// </summary>
        public IDistinctionSequenceInfo SequenceInfo { get { return this._sequenceInfos[0]; } }

        public IList<IDistinctionSequenceBlockItem> DistinctionSequenceBlockItems { get { return this._distinctionSequenceBlockItems; } }

        public bool IsNoTestAvailable { get { return this._isNoTestAvailable; } }

        public bool IsTestCompleted { get { return this._isTestCompleted; } }

        /// <summary>
        /// Compares the chosen button with the expected one in the service's current reaction
        /// result. The result is null when there is no result, no choice, or the choice is
        /// Undefined. For example, Chosen 2 with Expected 2 gives true, Chosen 2 with Expected 1
        /// gives false, and Chosen Undefined gives null rather than false.
        /// </summary>
        public bool? IsActualUserReactionCorrect
        {
            get
            {
                if (this._sequenceControllerService != null)
                {
                    if (this._sequenceControllerService.CurrentUserReactionResult != null)
                    {
                        if (this._sequenceControllerService.CurrentUserReactionResult.Chosen.HasValue)
                        {
                            return
                                this._sequenceControllerService.CurrentUserReactionResult.Chosen != DistinctionButtonType.Undefined
                                    ? (bool?)(this._sequenceControllerService.CurrentUserReactionResult.Chosen == this._sequenceControllerService.CurrentUserReactionResult.Expected)
                                    : null;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Set from the global settings in the constructor. When it is true,
        /// OnCurrentUserReactionChanged notifies IsActualUserReactionCorrect.
        /// </summary>
        public bool ShowFeedbackInTrainingMode { get; private set; }

        public ListCollectionView<IPresentedDistincionItem> PresentedItems { get { return this._presentedItems; } }
        public Dictionary<PhonemeType, int> SplOffsets { get { return this._splOffsets; } }
        public ICommand MarkAsTestPhonemeCommand { get { return this._markAsTestPhonemeCommand; } }
        public ICommand RepeatBlockCommand { get { return this._repeatBlockCommand; } }
        public ICommand<IDistinctionSequenceInfo> IncreaseSpeedCommand { get { return this._increaseSpeedCommand; } }
        public ICommand<IDistinctionSequenceInfo> DecreaseSpeedCommand { get { return this._decreaseSpeedCommand; } } 

        public Command CancelCommand { get; private set; }

        public Command SwitchToTestCommand { get; private set; }

        /// <summary>
        /// The setter always raises a change notification, even when the value is unchanged.
        /// </summary>
        public DistinctionButtonType PressedButtonType
        {
            get
            {
                return this._pressedButtonType;
            }

            set
            {
                this._pressedButtonType = value;
                Notify("PressedButtonType");
            }
        }

        public bool IsInstructorExpanderOpen
        {
            get
            {
                return this._isInstructorExpanderOpen;
            }

            set
            {
                this._isInstructorExpanderOpen = value;
                this.Notify("IsInstructorExpanderOpen");
            }
        }

        public bool IsInputDataExpanderOpen
        {
            get
            {
                return this._isInputDataExpanderOpen;
            }

            set
            {
                this._isInputDataExpanderOpen = value;
                this.Notify("IsInputDataExpanderOpen");
            }
        }

        public ICommand ToggleInputDataExpanderCommand
        {
            get
            {
                return this._toggleInputDataExpanderCommand;
            }
        }

        /// <summary>
        /// Read from the engine on each access, so it needs InitializeEngine to have run through
        /// Initialize.
        /// </summary>
        public bool IsInTrainingMode
        {
            get
            {
                return Engine.IsInTrainingMode;
            }
        }

        /// <summary>
        /// The engine's current output-to-output delay as culture-invariant text. The speed
        /// commands notify this property after changing the delay.
        /// </summary>
        public string ActualDelay
        {
            get
            {
                return Engine.Distinction.OutputToNextOutputDelay.ToInvariantString();
            }
        }
        /// <summary>
        /// Passes the controller service's collection through. Progress changes surface through
        /// that collection, not through this property.
        /// </summary>
        public ObservableCollection<int> ProgressBarMinimum
        {
            get
            {
                return this._sequenceControllerService.ProgressBarMinimum;
            }
        }

        public ObservableCollection<int> ProgressBarMaximum
        {
            get
            {
                return this._sequenceControllerService.ProgressBarMaximum;
            }
        }

        /// <summary>
        /// The block counters are notified on every block start and finish, because the service
        /// changes them without a notification from this class.
        /// </summary>
        public int BlocksCounter
        {
            get
            {
                return this._sequenceControllerService.BlocksCounter;
            }
        }

        public int NumberOfTrainingBlocks
        {
            get
            {
                return this._sequenceControllerService.NumberOfTrainingBlocks;
            }
        }

        public int NumberOfTestBlocks
        {
            get
            {
                return this._sequenceControllerService.NumberOfTestBlocks;
            }
        }

        public bool HasSecondScreen
        {
            get
            {
                return this._globalSettings.HasSecondScreen;
            }
        }

        /// <summary>
        /// The progress bar is hidden when all distinction sequences are enabled in the global
        /// settings.
        /// </summary>
        public bool IsProgressBarVisible
        {
            get{ return !this._globalSettings.EnableAllDistinctionSequences; }
        }

        public int SecondScreenTabletPortNumber
        {
            get
            {
                return this._globalSettings.SecondScreenTabletPortNumber;
            }
        }

        /// <summary>
        /// Marking an answer is allowed only while the wizard is waiting for a reaction after a
        /// block has finished.
        /// </summary>
        private bool CanMarkAsTestPhoneme(object param)
        {
            return this._isUserReactionRequired;
        }

        /// <summary>
        /// The parameter must be a boxed DistinctionButtonType, because it is unboxed directly and
        /// any other type throws. The service reports the reaction back through
        /// CurrentUserReactionResultChanged.
        /// </summary>
        private void MarkAsTestPhoneme(object param)
        {
            if (!CanMarkAsTestPhoneme(param))
            {
                return;
            }

            this._sequenceControllerService.ReportUserReaction((DistinctionButtonType)param);
        }

        /// <summary>
        /// Repeating requires a current sequence, a pending reaction and no stimulus playing. The
        /// number of presentations so far must also be below what the distinction allows. For
        /// example, with 2 allowed and 2 made, the command is disabled.
        /// </summary>
        private bool CanRepeatBlock(object arg)
        {
            return Engine.SequenceInfo != null && this._isUserReactionRequired && !Engine.SequenceInfo.IsStimulusPlaying && this._sequenceControllerService.NumberOfPresentations < Engine.Distinction.NumberOfPresentationsAllowed;
        }

        private void RepeatBlock(object obj)
        {
            if (!CanRepeatBlock(obj))
            {
                return;
            }

            // The sequence info stops asking for a reaction before the block replays. The wizard's
            // own _isUserReactionRequired stays set until the next block start or reaction clears
            // it.
            this.Engine.SequenceInfo.UpdateIsUserReactionRequired(false);
           
             this._sequenceControllerService.RepeatBlock();
            // Re-evaluated here because the presentation count, which CanRepeatBlock reads, may
            // have changed.
            this._repeatBlockCommand.RaiseCanExecuteChanged();
        }

        private bool CanToggleInstructorExpander(object param)
        {
            return true;
        }

        private void ToggleInstructorExpander(object param)
        {
            if (!CanToggleInstructorExpander(param))
            {
                return;
            }

            this.IsInstructorExpanderOpen = !this.IsInstructorExpanderOpen;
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

            this.IsInputDataExpanderOpen = !this.IsInputDataExpanderOpen;
        }

        /// <summary>
        /// Asks the engine to move from training to the test-ready stage. The wizard changes
        /// nothing itself.
        /// </summary>
        private void SwitchToTestCommandExecute(object obj)
        {
            this.Engine.SwitchToTestReady();
        }

        private void CancelCommandExecute(object obj)
        {
            this.Engine.Cancel();
        }

        /// <summary>
        /// Speeding up is allowed only while both delays are still above their configured minimums.
        /// If either one has reached its floor, the command is disabled.
        /// </summary>
        private bool CanIncreaseSpeed(IDistinctionSequenceInfo distinctionSequenceInfo)
        {
            return this.Engine.Distinction.OutputToNextOutputDelay > this.CurrentConfiguration.Distinction.MinOutToOutDelay
                && this.Engine.Distinction.AnswerToNextOutputDelay > this.CurrentConfiguration.Distinction.MinAnswToOutDelay;
        }

        /// <summary>
        /// Shortens both delays by a percentage of their configured defaults, clamped to the
        /// minimums. For example, a default of 2000 with a step of 10 gives a decrement of 200. A
        /// current delay of 500 with a minimum of 400 becomes Max(300, 400) = 400. Integer
        /// truncation applies, so a default of 95 with a step of 10 gives a decrement of 9.
        /// </summary>
        private void IncreaseSpeed(IDistinctionSequenceInfo distinctionSequenceInfo)
        {
            if (!this.CanIncreaseSpeed(distinctionSequenceInfo))
            {
                return;
            }

            int rawDelayDecrement = (int)(this.CurrentConfiguration.Distinction.OutputToNextOutputDelayDefault * this.CurrentConfiguration.Distinction.RelativeSpeedStep / 100.0);
            Engine.Distinction.OutputToNextOutputDelay = Math.Max(Engine.Distinction.OutputToNextOutputDelay - rawDelayDecrement, this.CurrentConfiguration.Distinction.MinOutToOutDelay);
            int answDecrement = (int)(this.CurrentConfiguration.Distinction.AnswerToNextOutputDelayDefault * this.CurrentConfiguration.Distinction.RelativeAnswerStep / 100.0);
            Engine.Distinction.AnswerToNextOutputDelay = Math.Max(Engine.Distinction.AnswerToNextOutputDelay - answDecrement, this.CurrentConfiguration.Distinction.MinAnswToOutDelay);

            // The new delays are pushed to the controller service so playback uses them; changing
            // only the engine's distinction would not reach the service.
            this._sequenceControllerService.AnswerToNextOutputDelay = Engine.Distinction.AnswerToNextOutputDelay;
            this._sequenceControllerService.OutputToNextOutputDelay = Engine.Distinction.OutputToNextOutputDelay;

            // Both speed commands are re-evaluated, since a change in one direction can enable or
            // disable the other.
            this._increaseSpeedCommand.RaiseCanExecuteChanged();
            this._decreaseSpeedCommand.RaiseCanExecuteChanged();

            Notify("ActualDelay");
        }

        /// <summary>
        /// Slowing down is allowed only while both delays are below their configured maximums.
        /// </summary>
        private bool CanDecreaseSpeed(IDistinctionSequenceInfo distinctionSequenceInfo)
        {
            return this.Engine.Distinction.OutputToNextOutputDelay < this.CurrentConfiguration.Distinction.MaxOutToOutDelay
               && this.Engine.Distinction.AnswerToNextOutputDelay < this.CurrentConfiguration.Distinction.MaxAnswToOutDelay;
        }

        /// <summary>
        /// Mirror of IncreaseSpeed. It lengthens both delays by the same percentage of their
        /// defaults and clamps them to the maximums with Math.Min. For example, 1900 plus 200 with
        /// a maximum of 2000 becomes 2000.
        /// </summary>
        private void DecreaseSpeed(IDistinctionSequenceInfo distinctionSequenceInfo)
        {
            if (!this.CanDecreaseSpeed(distinctionSequenceInfo))
            {
                return;
            }

            int rawDelayIncrement = (int)(this.CurrentConfiguration.Distinction.OutputToNextOutputDelayDefault * this.CurrentConfiguration.Distinction.RelativeSpeedStep / 100.0);
            Engine.Distinction.OutputToNextOutputDelay = Math.Min(Engine.Distinction.OutputToNextOutputDelay + rawDelayIncrement, this.CurrentConfiguration.Distinction.MaxOutToOutDelay);
            int answIncrement = (int)(this.CurrentConfiguration.Distinction.AnswerToNextOutputDelayDefault * this.CurrentConfiguration.Distinction.RelativeAnswerStep / 100.0);
            Engine.Distinction.AnswerToNextOutputDelay = Math.Min(Engine.Distinction.AnswerToNextOutputDelay + answIncrement, this.CurrentConfiguration.Distinction.MaxAnswToOutDelay);

            this._sequenceControllerService.AnswerToNextOutputDelay = Engine.Distinction.AnswerToNextOutputDelay;
            this._sequenceControllerService.OutputToNextOutputDelay = Engine.Distinction.OutputToNextOutputDelay;

            this._increaseSpeedCommand.RaiseCanExecuteChanged();
            this._decreaseSpeedCommand.RaiseCanExecuteChanged();

            Notify("ActualDelay");
        }

        /// <summary>
        /// Acts only when the engine enters SequencesReady, and ignores every other stage. It
        /// rebuilds all sequence-dependent state and the service settings each time that stage is
        /// reached.
        /// </summary>
        private void OnCurrentStageChanged(object sender, EventArgs e)
        {
            if (Engine.CurrentStage != DistinctionEngineStage.SequencesReady)
            {
                return;
            }

            // Handlers are detached before being attached again below, so reaching SequencesReady
            // more than once leaves exactly one subscription per event.
            this._sequenceControllerService.PlayingStimulusChanged -= this.OnPlayingStimulusChanged;
            this._sequenceControllerService.PlayingStimulusStatusChanged -= this.OnPlayingStimulusStatusChanged;
            this._sequenceControllerService.CurrentUserReactionResultChanged -= this.OnCurrentUserReactionChanged;
            this._sequenceControllerService.SequenceStopped -= this.OnSequenceStopped;
            this._sequenceControllerService.CurrentSequenceChanged -= this.OnCurrentSequenceChanged;
            this._sequenceControllerService.PlayingBlockStarted -= this.OnPlayingBlockStarted;
            this._sequenceControllerService.PlayingBlockFinished -= this.OnPlayingBlockFinished;

            this._isUserReactionRequired = false;

            // These stay 0 when the distinction has no sequences, which gives an empty block item
            // list.
            int numberOfStimuliPerBlock = 0;
            int numberOfCorrectAnswersForFastAbort = 0;
            IDistinction distinction = Engine.Distinction;

            this._sequenceInfos.Clear();
            this._isNoTestAvailable = true;

            // Every sequence gets an info object. The per-block stimulus count and the fast-abort
            // count are overwritten on each pass, so the last sequence's values are the ones used
            // for the whole distinction.
            foreach (var distinctionSequence in distinction.Sequences)
            {
                this._sequenceInfos.Add(this._sequenceControllerService.CreateDistinctionSequenceInfo(distinctionSequence));
                numberOfStimuliPerBlock = distinctionSequence.NumberOfStimuliPerBlock;
                numberOfCorrectAnswersForFastAbort = distinctionSequence.NumberOfCorrectAnswersForFastAbort;
                this._isNoTestAvailable = false;
            }

            this.Notify("SequenceInfos");
            this.Notify("IsNoTestAvailable");

            // One block item per stimulus position, with the position index cast to
            // DistinctionButtonType. For example, 3 stimuli per block give items for button values
            // 0, 1 and 2.
            this._distinctionSequenceBlockItems = new List<IDistinctionSequenceBlockItem>();

            for (int i = 0; i < numberOfStimuliPerBlock; i++)
            {
                this._distinctionSequenceBlockItems.Add(new DistinctionSequenceBlockItem((DistinctionButtonType)i));
            }

            // Handlers are attached only after the block item list exists, because
            // OnPlayingStimulusStatusChanged indexes into it.
            this._sequenceControllerService.PlayingStimulusChanged += this.OnPlayingStimulusChanged;
            this._sequenceControllerService.PlayingStimulusStatusChanged += this.OnPlayingStimulusStatusChanged;
            this._sequenceControllerService.CurrentUserReactionResultChanged += this.OnCurrentUserReactionChanged;
            this._sequenceControllerService.SequenceStopped += this.OnSequenceStopped;
            this._sequenceControllerService.CurrentSequenceChanged += this.OnCurrentSequenceChanged;
            this._sequenceControllerService.PlayingBlockStarted += this.OnPlayingBlockStarted;
            this._sequenceControllerService.PlayingBlockFinished += this.OnPlayingBlockFinished;

            // Playback settings are copied from the distinction to the service here, so speed
            // changes made before this stage are replaced by the distinction's values.
            this._sequenceControllerService.VolumeLevelOffset = distinction.VolumeLevelOffset;
            this._sequenceControllerService.OutputToNextOutputDelay = distinction.OutputToNextOutputDelay;
            this._sequenceControllerService.AnswerToNextOutputDelay = distinction.AnswerToNextOutputDelay;
            this._sequenceControllerService.NumberOfStimuliPerBlock = numberOfStimuliPerBlock;
            this._sequenceControllerService.NumberOfCorrectAnswersForFastAbort = numberOfCorrectAnswersForFastAbort;
            this._sequenceControllerService.DifficultyLevel = distinction.DifficultyLevel;

            // Dictionary.Add throws on a duplicate key, so two detection phoneme entries with the
            // same phoneme type stop this handler.
            this._splOffsets = new Dictionary<PhonemeType, int>();
            foreach (IPhonemeInfo phonemeDetectionDefinition in this._sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.Phonemes)
            {
                this._splOffsets.Add(phonemeDetectionDefinition.PhonemeType, phonemeDetectionDefinition.LevelSplOffset);
            }
            this.Notify("SplOffsets");
            // Recomputed last, after the sequence infos have been rebuilt.
            UpdateIsTestCompleted();
        }

        /// <summary>
        /// Re-read on each access, so the speed limits and steps always come from the currently
        /// selected configuration.
        /// </summary>
        private ISessionTemplateConfiguration CurrentConfiguration
        {
            get
            {
                return this._sessionTemplateConfigurationSelectionService.Configurations.Current;
            }
        }

        /// <summary>
        /// A new sequence starts with no pending reaction and an empty history. The PresentedItems
        /// view is not rebuilt here, so it keeps its old snapshot until the next stimulus plays.
        /// </summary>
        private void OnCurrentSequenceChanged(object sender, EventArgs e)
        {
            this._isUserReactionRequired = false;
            this._sequenceInfos.ForEach(t => t.UpdateIsUserReactionRequired(false));
            this._markAsTestPhonemeCommand.RaiseCanExecuteChanged();
            this._repeatBlockCommand.RaiseCanExecuteChanged();

            this._distinctionCommandGroup.RaiseCanExecuteChanged();

            this._allPresentedItems.Clear();
        }

        /// <summary>
        /// A block that starts playing cancels any pending reaction, which disables marking and
        /// repeating while it plays.
        /// </summary>
        private void OnPlayingBlockStarted(object sender, EventArgs e)
        {
            this._isUserReactionRequired = false;
            this._sequenceInfos.ForEach(t => t.UpdateIsUserReactionRequired(false));

            Notify("NumberOfTrainingBlocks");
            Notify("NumberOfTestBlocks");
            Notify("BlocksCounter");
            this._markAsTestPhonemeCommand.RaiseCanExecuteChanged();
            this._repeatBlockCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// After the last stimulus of a block, the wizard waits for the operator's answer. This
        /// enables marking and, within the presentation limit, repeating.
        /// </summary>
        private void OnPlayingBlockFinished(object sender, EventArgs e)
        {
            this._isUserReactionRequired = true;

            this._sequenceInfos.ForEach(t => t.UpdateIsUserReactionRequired(true));

            Notify("NumberOfTrainingBlocks");
            Notify("NumberOfTestBlocks");
            Notify("BlocksCounter");

            this._markAsTestPhonemeCommand.RaiseCanExecuteChanged();
            this._repeatBlockCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Each sequence info refreshes its results before completion is recomputed, since
        /// UpdateIsTestCompleted reads their IsCompleted flags.
        /// </summary>
        private void OnSequenceStopped(object sender, EventArgs e)
        {
            this._sequenceInfos.ForEach(t => t.UpdateTestResults());

            this._allPresentedItems.Clear();

            UpdateIsTestCompleted();
        }

        private void OnPlayingStimulusChanged(object sender, EventArgs e)
        {
            // The domain's distinction items (carrier and test stimulus) all sound, so every played
            // item with a level is listed. The cast assumes that every playing stimulus is a
            // distinction phoneme stimulus.
            if (this._sequenceControllerService != null && this._sequenceControllerService.PlayingStimulus != null)
            {
               
                if (this._sequenceControllerService.PlayingStimulus.VolumeLevel != null)
                {
                    {
                        // Position is the count of stimuli already played in the block plus one.
                        // For example, a count of 0 gives position 1, which matches the one-based
                        // PositionAnswer set in OnCurrentUserReactionChanged.
                        var item = new PresentedDistincionItem
                                       {
                                           Phoneme = ((IDistinctionPhonemeStimulus) this._sequenceControllerService.PlayingStimulus).PhonemeType,
                                           Level = this._sequenceControllerService.PlayingStimulus.VolumeLevel.Value,
                                           Position = this._sequenceControllerService.NumberOfStimuliPlayedInBlock + 1
                                       };

                        this._allPresentedItems.Add(item);

                        // The view is rebuilt from a fresh snapshot of at most the last
                        // VisiblePresentedItemsCount entries, and the last one is made current. A
                        // new view has to be assigned because the view is built over a copied
                        // range and would not see items added to _allPresentedItems later.
                        this._presentedItems = new ListCollectionView<IPresentedDistincionItem>(
                            GetVisibleElements(VisiblePresentedItemsCount));

                        this._presentedItems.MoveCurrentToLast();

                        this.Notify("PresentedItems");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last "count" items of _allPresentedItems in their original order, or every item when
        /// there are fewer. With 7 items and count 5 it returns indices 2 to 6; with 3 items it
        /// returns all three. An empty list gives an empty range.
        /// </summary>
        private System.Collections.IList GetVisibleElements(int count)
        {
            return this._allPresentedItems.Count >= count
                       ? this._allPresentedItems.GetRange(this._allPresentedItems.Count - count, count)
                       : this._allPresentedItems.GetRange(0, this._allPresentedItems.Count);
        }

        /// <summary>
        /// A reaction ends the wait and passes the result to every sequence info. It then replaces
        /// the newest presented item with an answered copy, so the history records what was chosen.
        /// </summary>
        private void OnCurrentUserReactionChanged(object sender, EventArgs e)
        {
            this._isUserReactionRequired = false;
            this._sequenceInfos.ForEach(t => t.UpdateIsUserReactionRequired(false));
            this._markAsTestPhonemeCommand.RaiseCanExecuteChanged();
            this._repeatBlockCommand.RaiseCanExecuteChanged();

            this._sequenceInfos.ForEach(t => t.UpdateUserReaction(this._sequenceControllerService.CurrentUserReactionResult));

            // With an empty history, for example right after a sequence change, there is no item
            // to annotate.
            if (this._allPresentedItems.Count < 1)
            {
                return;
            }

            var last = this._allPresentedItems[this._allPresentedItems.Count - 1];

            // Only an unanswered newest item is replaced, so a second reaction for the same item
            // leaves the first answer in place.
            if (last.PositionAnswer == null)
            {
                this._allPresentedItems.Remove(last);

                // PositionAnswer is the chosen zero-based button plus one, so choosing button 2
                // records answer 3. IsCorrectAnswer is false whenever correctness is null.
                var current = new PresentedDistincionItem
                                  {
                                      Phoneme = last.Phoneme,
                                      Level = last.Level,
                                      Position = last.Position,
                                      PositionAnswer = (this._sequenceControllerService.CurrentUserReactionResult != null
                                                        && this._sequenceControllerService.CurrentUserReactionResult.Chosen != null)
                                                            ? (int?)(this._sequenceControllerService.CurrentUserReactionResult.Chosen + 1)
                                                            : null,
                                                            IsCorrectAnswer = this.IsActualUserReactionCorrect != null && this.IsActualUserReactionCorrect.Value
                                  };

                // The pressed button is shown only for a reaction that has a chosen value;
                // otherwise the display is reset to Undefined.
                if (this._sequenceControllerService.CurrentUserReactionResult != null
                    && this._sequenceControllerService.CurrentUserReactionResult.Chosen != null)
                {
                    this.PressedButtonType = this._sequenceControllerService.CurrentUserReactionResult.Chosen.Value;
                }
                else
                {
                    this.PressedButtonType = DistinctionButtonType.Undefined;
                }

                this._allPresentedItems.Add(current);

                this._presentedItems = new ListCollectionView<IPresentedDistincionItem>(GetVisibleElements(VisiblePresentedItemsCount));
                this._presentedItems.MoveCurrentToLast();
            }

            // Notified even when no item was replaced, so bindings re-read the view after every
            // reaction.
            this.Notify("PresentedItems");

            if (ShowFeedbackInTrainingMode)
            {
                this.Notify("IsActualUserReactionCorrect");
            }
        }

        /// <summary>
        /// Any start or stop of a stimulus clears the pressed-button display. Only Started counts
        /// as playing; every other status marks both the sequence infos and the block item as not
        /// playing.
        /// </summary>
        private void OnPlayingStimulusStatusChanged(object sender, StimulusPlayStatusChangedEventArgs e)
        {
            PressedButtonType = DistinctionButtonType.Undefined;

            // The sender is assumed to be the sequence controller service, since this handler is
            // attached only to that service's event.
            var distinctionSequenceControllerService = (IDistinctionSequenceControllerService)sender;

            bool isStimulusPlaying = (e.StimulusPlayStatus == StimulusPlayStatus.Started);

            this._sequenceInfos.ForEach(t => t.UpdateIsStimulusPlaying(isStimulusPlaying));

            // The played count is used as the index of the block item that is playing. Counts at
            // or beyond the number of block items are ignored, so nothing is indexed out of range.
            if (distinctionSequenceControllerService.NumberOfStimuliPlayedInBlock < this._distinctionSequenceBlockItems.Count)
            {
                int index = distinctionSequenceControllerService.NumberOfStimuliPlayedInBlock;
                this._distinctionSequenceBlockItems[index].IsPlaying = isStimulusPlaying;
            }
            
        }

        /// <summary>
        /// The test counts as completed only when every sequence info reports IsCompleted.
        /// SequenceInfos returns the backing list, so the null check always passes, and with no
        /// sequences the result is true.
        /// </summary>
        private void UpdateIsTestCompleted()
        {
            bool isCompleted = (this.SequenceInfos != null);
            if (isCompleted)
            {
                foreach (var sequenceExecution in this.SequenceInfos)
                {
                    if (!sequenceExecution.IsCompleted)
                    {
                        isCompleted = false;
                    }
                }
            }

            this._isTestCompleted = isCompleted;
            Notify("IsTestCompleted");
        }
    }
}
