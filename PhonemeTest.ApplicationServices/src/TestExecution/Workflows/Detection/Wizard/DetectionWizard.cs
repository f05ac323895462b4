/*
 * Drives the detection test screens as a wizard view model over a workflow engine and a sequence
 * controller service. The constructor registers the seven steps, builds the commands and loads
 * per-phoneme SPL offsets and volume steps from the current session configuration. Initialize must
 * then be called with the engine before stage events or Dispose can run. On each stage change the
 * wizard fills Phonemes from the engine's non-fixed-level phonemes and attaches controller events.
 * In the professional stage the operator steps levels and accepts a result per phoneme; in the
 * self-test stage presented phonemes and the listener's answers are kept in a five-item history.
 * Completion is recomputed after each change and gates FinishCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using System.Windows.Input;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    public class DetectionWizard: WizardBase<IDetectionWizard, IDetectionWizardControl, IDetectionWorkflowEngine, DetectionEngineStage>, IDetectionWizardControl
    {
        /// <summary>
        /// Size of the sliding window that GetVisibleElements cuts from _phonemesList for
        /// PresentedItems; with 7 recorded presentations only the last 5 are shown.
        /// </summary>
        private const int PresentedItemsCount = 5;

        /// <summary>
        /// History of self-test presentations, oldest first. OnPlayingStimulusChanged appends an
        /// entry without an answer, OnCurrentUserReactionChanged replaces that last entry with one
        /// that carries the answer, and OnCurrentSequenceChanged empties the history for each new
        /// sequence.
        /// </summary>
        private readonly List<IPresentedDetectionItem> _phonemesList = new List<IPresentedDetectionItem>();
        private readonly ObservableCollection<IDetectionPhonemeInfo> _phonemesCollection = new ObservableCollection<IDetectionPhonemeInfo>();
        private readonly IDetectionSequenceControllerService _sequenceControllerService;
        private readonly ISessionTemplateConfigurationSelectionService _sessionTemplateConfigurationSelectionService;
        private readonly IGlobalSettings _globalSettings;
        /// <summary>
        /// Level SPL offset per phoneme type, filled once in the constructor from the current
        /// configuration and passed to each PhonemeInfoDataPoint. A detection phoneme whose type is
        /// missing here makes the stage handler throw KeyNotFoundException, and a duplicate type in
        /// the configuration makes Dictionary.Add throw in the constructor.
        /// </summary>
        private readonly Dictionary<PhonemeType, int> _splOffsets;

        /// <summary>
        /// Holds the six self-test commands so that UpdateButtonStates can re-query them together.
        /// </summary>
        private readonly CommandGroup _detectionCommandGroup;

        private readonly Command _replayPhonemeCommand;
        private readonly Command _selectPhonemeDetectedCommand;
        private readonly Command _selectPhonemeNotDetectedCommand;
        private readonly Command<IDetectionSequenceInfo> _increaseSpeedCommand;
        private readonly Command<IDetectionSequenceInfo> _decreaseSpeedCommand;
        private readonly ICommand _toggleInputDataExpanderCommand;

        /// <summary>
        /// Kept so that Dispose can detach OnCurrentStageChanged; null until Initialize runs.
        /// </summary>
        private IDetectionWorkflowEngine _workflowEngine;
        /// <summary>
        /// The two playback modes of the professional stage. Play and OnSequenceStopped sometimes
        /// write _isPlayingLoop directly, bypassing the setter, so that a notification goes out
        /// without the setter starting playback.
        /// </summary>
        private bool _isPlayingLoop;
        private bool _isPlayingOnce;
        private IPhonemeInfoDataPoint _selectedPhonemeInfo;
        private bool _isTestCompleted;
        /// <summary>
        /// Which answer button the last self-test reaction came from; reset to Undefined whenever a
        /// stimulus starts or stops.
        /// </summary>
        private DetectionButtonType _pressedButtonType = DetectionButtonType.Undefined;
        private ListCollectionView<IPresentedDetectionItem> _presentedItems;

        /// <summary>
        /// True while the playing stimulus still has more phonemes of the same presentation to
        /// come. While it is set, OnPlayingStimulusChanged adds no history entry and stores no
        /// measurement, so follow-up phonemes are not recorded separately.
        /// </summary>
        private bool _isFollowUpPresentation; 
 
        /// <summary>
        /// Set once the current sequence meets its short criteria and cleared when the sequence
        /// changes.
        /// </summary>
        private bool _isShortTestCompleted;
        private bool _isInstructorExpanderOpen;
        private bool _isInputDataExpanderOpen;

        /// <summary>
        /// The null checks run before any step is added, so a missing step fails before the wizard
        /// holds partial state. Volume steps, SPL offsets and the maximum output are read once from
        /// the configuration and settings current at construction and are not refreshed later.
        /// </summary>
        public DetectionWizard(InitializingStartVolumesStep initializingStartVolumesStep, TestReadyStep testReadyStep, TestRunningStep testRunningStep, TestAbortingStep testAbortingStep, TestMuteAnsweredYesStep testMuteAnsweredYesStep, TestCompletedStep testCompletedStep, ProfessionalTestRunningStep professionalTestRunningStep, IDetectionSequenceControllerService sequenceControllerService, ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService, IGlobalSettings globalSettings)
        {
            
            Guard.ArgumentNotNull(initializingStartVolumesStep, "initializingStartVolumesStep");
            Guard.ArgumentNotNull(testReadyStep, "testReadyStep");
            Guard.ArgumentNotNull(testRunningStep, "testRunningStep");
            Guard.ArgumentNotNull(testAbortingStep, "testAbortingStep");
            Guard.ArgumentNotNull(testMuteAnsweredYesStep, "testMuteAnsweredYesStep");
            Guard.ArgumentNotNull(testCompletedStep, "testCompletedStep");
            Guard.ArgumentNotNull(professionalTestRunningStep, "professionalTestRunningStep");

            InitializingStartVolumesStep = AddWizardStep(initializingStartVolumesStep);
            TestReadyStep = AddWizardStep(testReadyStep);
            TestRunningStep = AddWizardStep(testRunningStep);
            TestAbortingStep = AddWizardStep(testAbortingStep);
            TestMuteAnsweredYesStep = AddWizardStep(testMuteAnsweredYesStep);
            TestCompletedStep = AddWizardStep(testCompletedStep);
            ProfessionalTestRunningStep = AddWizardStep(professionalTestRunningStep);

            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _sequenceControllerService = Guard.ArgumentNotNull(sequenceControllerService, "sequenceControllerService");
            _sessionTemplateConfigurationSelectionService = Guard.ArgumentNotNull(sessionTemplateConfigurationSelectionService, "sessionTemplateConfigurationSelectionService");

            _sequenceControllerService.SequenceStopped += OnSequenceStopped;
            _sequenceControllerService.MuteAnsweredWithYes += OnMuteAnsweredWithYes;

            // Step sizes for the four volume commands. A step is applied only when
            // CanChangeHearingThresholdLevel allows the signed value.
            SmallStep = sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.VolumeLevelSmallStep;
            LargeStep = sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.VolumeLevelLargeStep;

            Phonemes = new ObservableCollection<IPhonemeInfoDataPoint>();
            IsInputDataExpanderOpen = true;
            // The professional-stage commands take the phoneme from the command parameter, not
            // from SelectedPhonemeInfo.
            SetInaudibleCommand = new Command<IPhonemeInfoDataPoint>(SetInaudible, CanSetInaudible);
            SetAudibleCommand = new Command<IPhonemeInfoDataPoint>(SetAudible, CanSetAudible);
            PlayCommand = new Command<IPhonemeInfoDataPoint>(Play, CanPlay);
            SelectPreviousCommand = new Command<IPhonemeInfoDataPoint>(SelectPrevious, CanSelectPrevious);
            SelectNextCommand = new Command<IPhonemeInfoDataPoint>(SelectNext, CanSelectNext);
            IncreaseVolumeSmallStepCommand = new Command<IPhonemeInfoDataPoint>(IncreaseVolumeSmallStep, CanIncreaseVolumeSmallStep);
            DecreaseVolumeSmallStepCommand = new Command<IPhonemeInfoDataPoint>(DecreaseVolumeSmallStep, CanDecreaseVolumeSmallStep);
            IncreaseVolumeLargeStepCommand = new Command<IPhonemeInfoDataPoint>(IncreaseVolumeLargeStep, CanIncreaseVolumeLargeStep);
            DecreaseVolumeLargeStepCommand = new Command<IPhonemeInfoDataPoint>(DecreaseVolumeLargeStep, CanDecreaseVolumeLargeStep);
            FinishCommand = new Command(FinishCommandExecute, FinishCommandCanExecute);
            CancelCommand = new Command(CancelCommandExecute);

            // Each field is assigned inside the group's argument list, so the group and the
            // individual fields refer to the same command instances; UpdateButtonStates relies on
            // this.
            _detectionCommandGroup = new CommandGroup(_replayPhonemeCommand = new Command(ReplayPhoneme, CanReplayPhoneme), _selectPhonemeDetectedCommand = new Command(SetPhonemeDetected, CanSetPhonemeDetected), _selectPhonemeNotDetectedCommand = new Command(SetPhonemeNotDetected, CanSetPhonemeNotDetected), _toggleInputDataExpanderCommand = new Command(ToggleInputDataExpander, CanToggleInputDataExpander), _increaseSpeedCommand = new Command<IDetectionSequenceInfo>(IncreaseSpeed, CanIncreaseSpeed), _decreaseSpeedCommand = new Command<IDetectionSequenceInfo>(DecreaseSpeed, CanDecreaseSpeed));

            
            _splOffsets = new Dictionary<PhonemeType, int>();

            foreach (var phonemeInfo in sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.Phonemes)
            {
                SplOffsets.Add(phonemeInfo.PhonemeType, phonemeInfo.LevelSplOffset);
            }

            // SplOffsets is filled through its getter, so the change is announced explicitly.
            Notify(() => SplOffsets);

            MaxOutputLevel = globalSettings.MaxSystemOutput;
            Notify(() => MaxOutputLevel);

            // Passing false evaluates only Phonemes, which is still empty here, so IsTestCompleted
            // starts true and the self-test branch, which reads Engine, is not used.
            UpdateIsTestCompleted(false);
            
        }

        

        /// <summary>
        /// Detaches the controller and stage-change handlers. It dereferences _workflowEngine, so
        /// Initialize must have run first. Removing a handler that was never attached, for example
        /// when the TestRunning stage was never entered, has no effect on .NET events.
        /// </summary>
        public void Dispose()
        {
            _sequenceControllerService.PlayingStimulusChanged -= OnPlayingStimulusChanged;
            _sequenceControllerService.PlayingStimulusStatusChanged -= OnPlayingStimulusStatusChanged;
            _sequenceControllerService.CurrentUserReactionResultChanged -= OnCurrentUserReactionChanged;
            _sequenceControllerService.SequenceStopped -= OnSequenceStopped;
            _sequenceControllerService.CurrentSequenceChanged -= OnCurrentSequenceChanged;

            _workflowEngine.CurrentStageChanged -= OnCurrentStageChanged;
        }

        /// <summary>
        /// Binds the wizard to its engine. It stores the engine for Dispose, hands it to the base
        /// class and subscribes to stage changes, so the phoneme list is rebuilt each time a stage
        /// is entered. It returns the same instance so that construction and initialization can be
        /// chained.
        /// </summary>
        public DetectionWizard Initialize(IDetectionWorkflowEngine workflowEngine)
        {
            _workflowEngine = workflowEngine;
            InitializeEngine(workflowEngine);
            workflowEngine.CurrentStageChanged += OnCurrentStageChanged;
            IsInstructorExpanderOpen = true;
            return this;
        }


        public IInitializingStartVolumesStep InitializingStartVolumesStep { get; private set; }
        public ITestReadyStep TestReadyStep { get; private set; }
        public ITestRunningStep TestRunningStep { get; private set; }
        public ITestAbortingStep TestAbortingStep { get; private set; }
        public ITestMuteAnsweredYesStep TestMuteAnsweredYesStep { get; private set; }
        public IProfessionalTestRunningStep ProfessionalTestRunningStep { get; private set; }   
        public ITestCompletedStep TestCompletedStep { get; private set; }

        /// <summary>
        /// Selecting a phoneme also makes it the controller's selected stimulus, so a later start
        /// plays it. Null clears the selection without calling the controller. Command availability
        /// is re-queried on every assignment, including a repeat of the same value.
        /// </summary>
        public IPhonemeInfoDataPoint SelectedPhonemeInfo
        {
            get { return _selectedPhonemeInfo; }
            set
            {
                if (value != null)
                {
                    _sequenceControllerService.SelectStimulus(value.DetectionPhonemeInfo.Phoneme);
                }
                UpdateCommands();
                ChangeAndNotify(ref _selectedPhonemeInfo, value);
                
            }
        }

        /// <summary>
        /// Re-queries the professional-stage commands, including Finish. The self-test commands are
        /// refreshed separately by UpdateButtonStates.
        /// </summary>
        private void UpdateCommands()
        {
            SetInaudibleCommand.RaiseCanExecuteChanged();
            SetAudibleCommand.RaiseCanExecuteChanged();
            PlayCommand.RaiseCanExecuteChanged();
            SelectNextCommand.RaiseCanExecuteChanged();
            SelectPreviousCommand.RaiseCanExecuteChanged();
            IncreaseVolumeLargeStepCommand.RaiseCanExecuteChanged();
            IncreaseVolumeSmallStepCommand.RaiseCanExecuteChanged();
            DecreaseVolumeLargeStepCommand.RaiseCanExecuteChanged();
            DecreaseVolumeSmallStepCommand.RaiseCanExecuteChanged();
            FinishCommand.RaiseCanExecuteChanged();
        }

        public ObservableCollection<IPhonemeInfoDataPoint> Phonemes { get; private set; }
        /// <summary>
        /// Computed by UpdateIsTestCompleted, never set directly, and read by
        /// FinishCommandCanExecute.
        /// </summary>
        public bool IsTestCompleted
        {
            get { return _isTestCompleted; }
        }
        public int SmallStep { get; private set; }
        public int LargeStep { get; private set; }

        /// <summary>
        /// Turning the loop on starts the selected phoneme at once when nothing is playing;
        /// otherwise OnSequenceStopped restarts it after the current stimulus ends. In the first
        /// case SelectedPhonemeInfo must be non-null, because PlayStimulus dereferences it. Turning
        /// the loop off only prevents later restarts.
        /// </summary>
        public bool IsPlayingLoop
        {
            get { return _isPlayingLoop; }
            set
            {
                ChangeAndNotify(ref _isPlayingLoop, value);
                if (_isPlayingLoop && _sequenceControllerService.PlayingStimulus == null)
                {
                    PlayStimulus(SelectedPhonemeInfo);
                }
            }
        }

        /// <summary>
        /// Single-play mode. OnSequenceStopped keeps it set only while the space key is held, so
        /// holding space repeats the stimulus.
        /// </summary>
        public bool IsPlayingOnce
        {
            get { return _isPlayingOnce; }
            set { ChangeAndNotify(ref _isPlayingOnce, value); }
        }

        public Dictionary<PhonemeType, int> SplOffsets
        {
            get { return _splOffsets; }
        }

        public int MaxOutputLevel { get; private set; }

        /// <summary>
        /// Rebuilds state for the stage just entered. With no detection loaded, both playback modes
        /// are cleared and nothing else changes. Stages other than the three handled here leave
        /// state as it is.
        /// </summary>
        private void OnCurrentStageChanged(object sender, EventArgs e)
        {
            var detection = Engine.Detection;
            if (detection == null)
            {
                IsPlayingLoop = false;
                IsPlayingOnce = false;
                return;
            }
            switch (Engine.CurrentStage)
            {
                case DetectionEngineStage.ProfessionalTestRunning:
                {
                    // Records whether any listed phoneme still awaits acceptance; this decides
                    // below whether the selection skips ahead.
                    bool hasUnacceptedPhoneme = false;

                    Phonemes.Clear();
                    // Fixed-level phonemes are left out of the list, and therefore out of
                    // selection and of the completion check.
                    foreach (var phoneme in detection.Phonemes.Where((phoneme) => !phoneme.IsFixedLevel))
                    {
                        if (!phoneme.PhonemeAudibility.IsAccepted)
                        {
                            hasUnacceptedPhoneme = true;
                        }
                        // Each row pairs a detection phoneme created by the controller with the
                        // SPL offset for its type.
                        Phonemes.Add(new PhonemeInfoDataPoint(SplOffsets[phoneme.PhonemeType])
                        {
                            DetectionPhonemeInfo = _sequenceControllerService.CreateDetectionPhonemeInfo(phoneme)
                        });
                    }
                    // Setting the selection calls SelectStimulus on the selected phoneme. The
                    // setter skips that call when given null, which happens when no phoneme is
                    // left after filtering.
                    SelectedPhonemeInfo = Phonemes.FirstOrDefault();

                    // Steps forward with wrap-around past accepted phonemes until an unaccepted
                    // one is selected. The loop ends because at least one listed phoneme is
                    // unaccepted; it also stops on a phoneme whose audibility is null. Example:
                    // with A and B accepted and C not, the selection moves from A to B to C and
                    // stops.
                    if (hasUnacceptedPhoneme)
                    {
                        while (SelectedPhonemeInfo != null && (SelectedPhonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeAudibility != null && SelectedPhonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted))
                        {
                            SelectNext(SelectedPhonemeInfo);
                        }
                    }

                    // Here completion is based on per-phoneme acceptance, not on the sequence
                    // result.
                    UpdateIsTestCompleted(false);
                    // Only the status handler is attached in professional mode; the self-test
                    // handlers are attached only in the TestRunning stage. Each handler is
                    // detached before it is attached, so entering a stage again leaves it attached once.
                    _sequenceControllerService.PlayingStimulusStatusChanged -= OnPlayingStimulusStatusChanged;
                    _sequenceControllerService.PlayingStimulusStatusChanged += OnPlayingStimulusStatusChanged;
                    break;
                }
                // Self-test stage: the phoneme list is rebuilt without a selection, the controller
                // handlers are attached, and timing is copied from the sequence settings before
                // completion is evaluated from the sequence.
                case DetectionEngineStage.TestRunning:
                {
                    Phonemes.Clear();
                    
                    foreach (var phoneme in detection.Phonemes.Where((phoneme) => !phoneme.IsFixedLevel))
                    {
                        Phonemes.Add(new PhonemeInfoDataPoint(SplOffsets[phoneme.PhonemeType])
                        {
                            DetectionPhonemeInfo = _sequenceControllerService.CreateDetectionPhonemeInfo(phoneme)
                        });
                    }

                    // These subscriptions are removed only in Dispose. Each handler is detached
                    // before it is attached, so re-entering the stage, or SequenceStopped already
                    // attached in the constructor, leaves each attached once.
                    _sequenceControllerService.PlayingStimulusChanged -= OnPlayingStimulusChanged;
                    _sequenceControllerService.PlayingStimulusChanged += OnPlayingStimulusChanged;
                    _sequenceControllerService.PlayingStimulusStatusChanged -= OnPlayingStimulusStatusChanged;
                    _sequenceControllerService.PlayingStimulusStatusChanged += OnPlayingStimulusStatusChanged;
                    _sequenceControllerService.CurrentUserReactionResultChanged -= OnCurrentUserReactionChanged;
                    _sequenceControllerService.CurrentUserReactionResultChanged += OnCurrentUserReactionChanged;
                    _sequenceControllerService.SequenceStopped -= OnSequenceStopped;
                    _sequenceControllerService.SequenceStopped += OnSequenceStopped;
                    _sequenceControllerService.CurrentSequenceChanged -= OnCurrentSequenceChanged;
                    _sequenceControllerService.CurrentSequenceChanged += OnCurrentSequenceChanged;

                    // The controller takes its delays and phonemes-per-stimulus from the engine's
                    // sequence settings each time the stage is entered; IncreaseSpeed and
                    // DecreaseSpeed later push updated delays in the same way.
                    _sequenceControllerService.AnswerToNextOutputDelay = Engine.SequenceInfo.Detection.AnswerToNextOutputDelay;
                    _sequenceControllerService.PhonemeToPhonemeDelay = Engine.SequenceInfo.Detection.PhonemeToPhonemeDelay;
                    _sequenceControllerService.NumberOfPhonemesPerStimulus = Engine.SequenceInfo.Detection.NumberOfPhonemesPerStimulus;

                    Notify(() => SequenceInfo);

                    // True selects the self-test rule, which reads completion from
                    // SequenceInfo.IsCompleted.
                    UpdateIsTestCompleted(true);
                    break;
                }
                // On completion both playback modes are cleared, so OnSequenceStopped starts
                // nothing further.
                case DetectionEngineStage.TestCompleted:
                    IsPlayingLoop = false;
                    IsPlayingOnce = false;
                    break;
            }
        }

        /// <summary>
        /// A new sequence starts with an empty presentation history, no follow-up pending and the
        /// short-test flag cleared. The answer buttons are re-queried against the new sequence.
        /// </summary>
        private void OnCurrentSequenceChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
            _phonemesList.Clear();
            _isFollowUpPresentation = false;
            _isShortTestCompleted = false;
            Notify(() => IsShortTestCompleted);
        }
        /// <summary>
        /// Builds a history entry with no answer for the stimulus now playing; a missing volume
        /// level is stored as 0. The playing stimulus is expected to be a phoneme stimulus.
        /// </summary>
        private PresentedDetectionItem CreateNewPresentedDetectionItem()
        {
            return new PresentedDetectionItem((_sequenceControllerService.PlayingStimulus as IDetectionPhonemeStimulus).PhonemeType, _sequenceControllerService.PlayingStimulus.VolumeLevel ?? 0, null);
        }

        /// <summary>
        /// Forwards the answer to the sequence info. Then, when a stimulus with a level is playing
        /// and an answer exists, it replaces the newest history entry with one that carries the
        /// answer and sets PressedButtonType. A replay takes precedence over the detected flag, so
        /// it is shown as Repeat whatever IsDetected holds. The follow-up flag is cleared in every
        /// case, so the next playing stimulus is recorded.
        /// </summary>
        private void OnCurrentUserReactionChanged(object sender, EventArgs e)
        {
            Engine.SequenceInfo.UpdateUserReaction(_sequenceControllerService.CurrentUserReactionResult);

            if (_sequenceControllerService != null && _sequenceControllerService.PlayingStimulus != null)
            {
                if (_sequenceControllerService.PlayingStimulus.VolumeLevel.HasValue && _sequenceControllerService.CurrentUserReactionResult != null)
                {
                    // Expects the entry that OnPlayingStimulusChanged added for this stimulus to
                    // be last. The entry is swapped rather than appended, so each presentation
                    // takes one slot.
                    _phonemesList.RemoveAt(_phonemesList.Count - 1);
                    _phonemesList.Add(CreateNewChosenPresentedDetectionItem());

                    // A new view over the visible window is created on each change, positioned on
                    // the newest item, and announced through PresentedItems.
                    _presentedItems = new ListCollectionView<IPresentedDetectionItem>(GetVisibleElements());
                    _presentedItems.MoveCurrentToLast();

                    if (_sequenceControllerService.CurrentUserReactionResult != null)
                    {
                        if (_sequenceControllerService.CurrentUserReactionResult.IsReplay)
                        {
                            PressedButtonType = DetectionButtonType.Repeat;
                        }
                        else if (_sequenceControllerService.CurrentUserReactionResult.IsDetected)
                        {
                            PressedButtonType = DetectionButtonType.Detected;
                        }
                        else if (!_sequenceControllerService.CurrentUserReactionResult.IsDetected)
                        {
                            PressedButtonType = DetectionButtonType.NotDetected;
                        }
                    }
                    else
                    {
                        PressedButtonType = DetectionButtonType.Undefined;
                    }

                    Notify(() => PresentedItems);
                }
            }

          

            _isFollowUpPresentation = false;
        }

        private PresentedDetectionItem CreateNewChosenPresentedDetectionItem()
        {
            return new PresentedDetectionItem((_sequenceControllerService.PlayingStimulus as IDetectionPhonemeStimulus).PhonemeType, _sequenceControllerService.PlayingStimulus.VolumeLevel ?? 0, _sequenceControllerService.CurrentUserReactionResult.IsDetected);
        }

        /// <summary>
        /// Mirrors the play status into the sequence info and clears the last pressed button on
        /// both start and stop. In the professional stage this handler sets IsUserReactionRequired
        /// to false for every status, and the playing indicator follows the status: Started shows
        /// it and any other status hides it.
        /// </summary>
        private void OnPlayingStimulusStatusChanged(object sender, StimulusPlayStatusChangedEventArgs e)
        {
            Engine.SequenceInfo.UpdateIsStimulusPlaying(e.StimulusPlayStatus == StimulusPlayStatus.Started);
            PressedButtonType = DetectionButtonType.Undefined;
            UpdateButtonStates();
            if (Engine.CurrentStage == DetectionEngineStage.ProfessionalTestRunning)
            {
                if (e.StimulusPlayStatus == StimulusPlayStatus.Started)
                {
                    Engine.SequenceInfo.IsUserReactionRequired = false;
                    Engine.SequenceInfo.ShowPlayingIndicator = true;
                }
                else
                {
                    Engine.SequenceInfo.IsUserReactionRequired = false;
                    Engine.SequenceInfo.ShowPlayingIndicator = false;

                }
            } 
        }
        
        /// <summary>
        /// Runs for each newly playing stimulus in the self-test. It first flags short-test
        /// completion and refreshes the counters. Then, unless this is a follow-up phoneme of the
        /// same presentation, it stores the stimulus level on the matching phoneme, marks that
        /// phoneme selected and highlighted, and appends a history entry. Finally it works out
        /// whether the next change is a follow-up.
        /// </summary>
        private void OnPlayingStimulusChanged(object sender, EventArgs e)
        {
            if (_sequenceControllerService.CurrentSequence.IsShortCriteriaFulfilled())
            {
                _isShortTestCompleted = true;
                Notify(() => IsShortTestCompleted);
            }
            
            Notify(() => NumberOfStimuli);
            Notify(() => StimulusCounter);
            Notify(() => ReversalsCounter);

            
            UpdateButtonStates();

            if (!_isFollowUpPresentation && _sequenceControllerService != null && _sequenceControllerService.PlayingStimulus != null)
            {
                if (_sequenceControllerService.PlayingStimulus.VolumeLevel != null)
                {
                    foreach (var phonemeInfo in Phonemes)
                    {
                        if (phonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeType == (_sequenceControllerService.PlayingStimulus as IDetectionPhonemeStimulus).PhonemeType)
                        {
                            // SetMeasurementData is followed at once by InvalidateMeasurementData,
                            // the same call that ResetMeasurementAndSetUnaccepted makes on
                            // accepted phonemes.
                            phonemeInfo.DetectionPhonemeInfo.Phoneme.SetMeasurementData(_sequenceControllerService.PlayingStimulus.VolumeLevel.Value);
                            phonemeInfo.DetectionPhonemeInfo.Phoneme.InvalidateMeasurementData();
                            phonemeInfo.IsSelected = true;
                            phonemeInfo.IsHighlighted = true;
                        }
                    }
                    _phonemesList.Add(CreateNewPresentedDetectionItem());

                    _presentedItems = new ListCollectionView<IPresentedDetectionItem>(GetVisibleElements());
                    _presentedItems.MoveCurrentToLast();
                    Notify(() => PresentedItems);
                }
            }

            // Example: with 3 phonemes per stimulus, a played count of 0 or 1 gives true (0 < 2, 1
            // < 2) and a count of 2 gives false. With 1 phoneme per stimulus and a count of 0 or
            // more the result is false.
            _isFollowUpPresentation = _sequenceControllerService.NumberOfPhonemesPerStimulusPlayed < (_sequenceControllerService.NumberOfPhonemesPerStimulus - 1);
        }

        /// <summary>
        /// Returns a copy of at most PresentedItemsCount of the newest entries, oldest first.
        /// Example: 7 entries give GetRange(2, 5), which is entries 2 to 6; 3 entries give all
        /// three; an empty history gives an empty list.
        /// </summary>
        private IList GetVisibleElements()
        {
            if (_phonemesList.Count >= PresentedItemsCount)
            {
                return _phonemesList.GetRange(_phonemesList.Count - PresentedItemsCount, PresentedItemsCount);
            }
            return _phonemesList.GetRange(0, _phonemesList.Count);
        }

        /// <summary>
        /// Enabled only for an audible phoneme whose level can no longer change by +1, the
        /// signed-step form that the increase commands also use. Null disables it.
        /// </summary>
        private static bool CanSetInaudible(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (detectionPhonemeInfo == null || !detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAudible || detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.CanChangeHearingThresholdLevel(1))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Marks the phoneme inaudible, then accepts its data and moves the selection on through
        /// SaveAudibility.
        /// </summary>
        private void SetInaudible(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanSetInaudible(detectionPhonemeInfo))
            {
                return;
            }
            detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.SetInaudible();
            UpdateCommands();
            SaveAudibility(detectionPhonemeInfo);
        }

        /// <summary>
        /// Enabled for any phoneme that is not yet accepted; null disables it.
        /// </summary>
        private bool CanSetAudible(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {  
            return detectionPhonemeInfo != null && !detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted;
        }
        private void SetAudible(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanSetAudible(detectionPhonemeInfo))
            {
                return;
            }
            SaveAudibility(detectionPhonemeInfo);
        }

        /// <summary>
        /// Shared end of both audibility choices. It accepts the measurement, advances the
        /// selection one place forward with wrap-around without skipping accepted phonemes, and
        /// recomputes completion, which may enable Finish. The move fails only when no other
        /// phoneme is listed, and then the selection stays where it is.
        /// </summary>
        private void SaveAudibility(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.AcceptMeasurementData();
            
            UpdateCommands();

            if (TryGetNextPhoneme(detectionPhonemeInfo, out var nextInfo, false, false))
            {
                SelectedPhonemeInfo = nextInfo;
            }
            else
            {
                UpdateCommands();
            }
            
           
            UpdateIsTestCompleted(false);
            
        }

        /// <summary>
        /// Always enabled. When a stimulus is already playing, Play only sets the mode, and
        /// OnSequenceStopped decides whether to start it again.
        /// </summary>
        private bool CanPlay(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            return true;
        }
       
        /// <summary>
        /// Single play. IsPlayingLoop is reported true for one notification and then reset through
        /// the field, so listeners see a loop pulse but the setter's auto-start does not run.
        /// IsPlayingOnce is then set, and the given phoneme starts if nothing is playing.
        /// </summary>
        private void Play(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanPlay(detectionPhonemeInfo))
            {
                return;
            }

            _isPlayingLoop = true;
            Notify(() => IsPlayingLoop);
            _isPlayingLoop = false;
            IsPlayingOnce = true;

            if (_sequenceControllerService.PlayingStimulus == null)
            {
                PlayStimulus(detectionPhonemeInfo);
            }

            PlayCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Starts the given phoneme. Its previous result is dropped first, it becomes the selected
        /// stimulus, and it is played only if it is audible after that reset. The argument must be
        /// non-null.
        /// </summary>
        private void PlayStimulus(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            var phoneme = detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme;

            ResetMeasurementAndSetUnaccepted(phoneme);

            _sequenceControllerService.SelectStimulus(phoneme);

            if (phoneme.PhonemeAudibility.IsAudible)
            {
                _sequenceControllerService.StartPlayingSelectedStimulus();
            }
        }


        /// <summary>
        /// Any level change or replay makes the phoneme need acceptance again: accepted data is
        /// invalidated and an inaudible mark is reset, with command state refreshed after each step
        /// and completion at the end. Audibility is read again between the two checks, so both can
        /// apply in one call.
        /// </summary>
        private void ResetMeasurementAndSetUnaccepted(IPhoneme phoneme)
        {
            if (phoneme.PhonemeAudibility.IsAccepted)
            {
                phoneme.InvalidateMeasurementData();
                UpdateCommands();
            }

            if (!phoneme.PhonemeAudibility.IsAudible)
            {
                phoneme.ResetMeasurementData();
                UpdateCommands();
            }

            UpdateIsTestCompleted(false);
        }
       
        /// <summary>
        /// Always enabled. The move wraps, so it fails only when no other phoneme exists.
        /// </summary>
        private static bool CanSelectPrevious(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            return true;
        }
        /// <summary>
        /// Moves one place back with wrap-around, for example from the first of four phonemes to
        /// the fourth.
        /// </summary>
        private void SelectPrevious(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanSelectPrevious(detectionPhonemeInfo))
            {
                return;
            }

            if (TryGetNextPhoneme(detectionPhonemeInfo, out var nextInfo, true, false))
            {
                SelectedPhonemeInfo = nextInfo;
            }
        }

        private static bool CanSelectNext(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            return true;
        }
        
        private void SelectNext(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanSelectNext(detectionPhonemeInfo))
            {
                return;
            }
 
            if (TryGetNextPhoneme(detectionPhonemeInfo, out var nextInfo, false, false))
            {
                SelectedPhonemeInfo = nextInfo;
            }
        }

        /// <summary>
        /// Enabled only when a phoneme is given and its level may change by +SmallStep. The three
        /// sibling checks differ only in step size and sign.
        /// </summary>
        private bool CanIncreaseVolumeSmallStep(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (detectionPhonemeInfo == null)
            {
                return false;
            }
            return detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.CanChangeHearingThresholdLevel(SmallStep);
        }
        /// <summary>
        /// Drops the earlier result before changing the level. All four volume commands follow this
        /// reset-then-change order and then refresh command state.
        /// </summary>
        private void IncreaseVolumeSmallStep(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanIncreaseVolumeSmallStep(detectionPhonemeInfo))
            {
                return;
            }
            var phoneme = detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme;

            ResetMeasurementAndSetUnaccepted(phoneme);

            detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.ChangeHearingThresholdLevel(SmallStep);
            UpdateCommands();
        }

        private bool CanDecreaseVolumeSmallStep(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (detectionPhonemeInfo == null)
            {
                return false;
            }
            return detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.CanChangeHearingThresholdLevel(-SmallStep);
        }
        private void DecreaseVolumeSmallStep(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanDecreaseVolumeSmallStep(detectionPhonemeInfo))
            {
                return;
            }

            var phoneme = detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme;

            ResetMeasurementAndSetUnaccepted(phoneme);

            detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.ChangeHearingThresholdLevel(-SmallStep);
            UpdateCommands();
        }

        private bool CanIncreaseVolumeLargeStep(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (detectionPhonemeInfo == null)
            {
                return false;
            }
            return detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.CanChangeHearingThresholdLevel(LargeStep);
        }
        private void IncreaseVolumeLargeStep(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanIncreaseVolumeLargeStep(detectionPhonemeInfo))
            {
                return;
            }
            var phoneme = detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme;

            ResetMeasurementAndSetUnaccepted(phoneme);

            detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.ChangeHearingThresholdLevel(LargeStep);
            UpdateCommands();
        }

        private bool CanDecreaseVolumeLargeStep(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (detectionPhonemeInfo == null)
            {
                return false;
            }
            return detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.CanChangeHearingThresholdLevel(-LargeStep);
        }
        private void DecreaseVolumeLargeStep(IPhonemeInfoDataPoint detectionPhonemeInfo)
        {
            if (!CanDecreaseVolumeLargeStep(detectionPhonemeInfo))
            {
                return;
            }

            var phoneme = detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme;

            ResetMeasurementAndSetUnaccepted(phoneme);

            detectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.ChangeHearingThresholdLevel(-LargeStep);
            UpdateCommands();
        }

        public Command<IPhonemeInfoDataPoint> SetInaudibleCommand { get; private set; }
        public Command<IPhonemeInfoDataPoint> SetAudibleCommand { get; private set; }
        public Command<IPhonemeInfoDataPoint> PlayCommand { get; private set; }
        public Command<IPhonemeInfoDataPoint> SelectPreviousCommand { get; private set; }
        public Command<IPhonemeInfoDataPoint> SelectNextCommand { get; private set; }
        public Command CancelCommand { get; private set; }
        public Command<IPhonemeInfoDataPoint> IncreaseVolumeSmallStepCommand { get; private set; }
        public Command<IPhonemeInfoDataPoint> DecreaseVolumeSmallStepCommand { get; private set; }

        public int SecondScreenTabletPortNumber
        {
            get
            {
                return _globalSettings.SecondScreenTabletPortNumber;
            }
        }

        public Command<IPhonemeInfoDataPoint> IncreaseVolumeLargeStepCommand { get; private set; }
        public Command FinishCommand { get; private set; }

        public Command<IPhonemeInfoDataPoint> DecreaseVolumeLargeStepCommand { get; private set; }

        /// <summary>
        /// Clears both playback modes before cancelling, so OnSequenceStopped does not restart a
        /// stimulus while the engine cancels.
        /// </summary>
        private void CancelCommandExecute(object obj)
        {
            IsPlayingLoop = false;
            IsPlayingOnce = false;
            Engine.Cancel();
        }

        private void FinishCommandExecute(object obj)
        {
            Engine.Finish();
        }

        /// <summary>
        /// Finish is available only after UpdateIsTestCompleted has reported completion.
        /// </summary>
        private bool FinishCommandCanExecute(object arg)
        {
            return IsTestCompleted;
        }

        /// <summary>
        /// Applies one of two completion rules. Self-test: the engine's sequence info must exist
        /// and report IsCompleted. Professional: every listed non-fixed-level phoneme must be
        /// accepted; an empty list counts as complete and a null list as incomplete. Only the
        /// professional branch re-queries the commands.
        /// </summary>
        private void UpdateIsTestCompleted(bool isSelfTest)
        {
            if (isSelfTest)
            {
                _isTestCompleted = Engine.SequenceInfo != null && Engine.SequenceInfo.IsCompleted;
                Notify(() => IsTestCompleted);
            }
            else
            {
                bool isTestCompleted = Phonemes != null;

                if (Phonemes != null)
                {
                    foreach (var phonemeInfoDataPoint in Phonemes)
                    {
                        if (!phonemeInfoDataPoint.DetectionPhonemeInfo.Phoneme.IsFixedLevel && !phonemeInfoDataPoint.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
                        {
                            isTestCompleted = false;
                        }
                    }
                }
                _isTestCompleted = isTestCompleted;
                Notify(() => IsTestCompleted);
                UpdateCommands();
            }
        }

        /// <summary>
        /// Live view of the engine's sequence info; its change is announced when the TestRunning
        /// stage is entered.
        /// </summary>
        public IDetectionSequenceInfo SequenceInfo
        {
            get { return Engine.SequenceInfo; }
        }

        /// <summary>
        /// Reads the engine's current sequence settings on every access, so SequenceInfo must be
        /// set.
        /// </summary>
        public bool IsExact
        {
            get { return Engine.SequenceInfo.Detection.IsExact; }
        }
        
        public ObservableCollection<int> ProgressBarMinimum
        {
            get { return _sequenceControllerService.ProgressBarMinimum; }
        }

        public ObservableCollection<int> ProgressBarMaximum
        {
            get { return _sequenceControllerService.ProgressBarMaximum; }
        }

        /// <summary>
        /// The counters are read live from the controller; OnPlayingStimulusChanged sends their
        /// change notifications.
        /// </summary>
        public int StimulusCounter
        {
            get { return _sequenceControllerService.StimulusCounter; }
        }

        public int NumberOfStimuli
        {
            get { return _sequenceControllerService.CurrentSequence.NumberOfStimuliForResult; }
        }

        public int ReversalsCounter
        {
            get { return _sequenceControllerService.CurrentSequence.NumberOfReversalsDone; }
        }

        public bool? IsActualUserReactionCorrect
        {
            get { return null; }
        }

        /// <summary>
        /// Only OnPlayingStimulusChanged sets this flag, and only OnCurrentSequenceChanged clears
        /// it.
        /// </summary>
        public bool IsShortTestCompleted
        {
            get { return _isShortTestCompleted; }
        }

        /// <summary>
        /// Replaced by a new view on each history change rather than updated in place, so bindings
        /// pick it up through the property notification.
        /// </summary>
        public ListCollectionView<IPresentedDetectionItem> PresentedItems
        {
            get { return _presentedItems; }
        }

        public ObservableCollection<IDetectionPhonemeInfo> TestPhonemes
        {
            get { return _phonemesCollection; }
        }

        public ICommand ReplayPhonemeCommand
        {
            get { return _replayPhonemeCommand; }
        }

        public ICommand SelectPhonemeDetectedCommand
        {
            get { return _selectPhonemeDetectedCommand; }
        }

        public ICommand SelectPhonemeNotDetectedCommand
        {
            get { return _selectPhonemeNotDetectedCommand; }
        }
       
        public ICommand<IDetectionSequenceInfo> IncreaseSpeedCommand
        {
            get { return _increaseSpeedCommand; }
        }

        public ICommand<IDetectionSequenceInfo> DecreaseSpeedCommand
        {
            get { return _decreaseSpeedCommand; }
        }

        /// <summary>
        /// Sends a notification on every assignment, even when the value is the same.
        /// </summary>
        public DetectionButtonType PressedButtonType
        {
            get { return _pressedButtonType; }
            set
            {
                _pressedButtonType = value;
                Notify(() => PressedButtonType);
            }
        }

        public bool IsInstructorExpanderOpen
        {
            get { return _isInstructorExpanderOpen; }
            set 
            {
                _isInstructorExpanderOpen = value;
                Notify(() => IsInstructorExpanderOpen);
            }
        }

        public bool IsInputDataExpanderOpen
        {
            get { return _isInputDataExpanderOpen; }
            set
            {
                _isInputDataExpanderOpen = value;
                Notify(() => IsInputDataExpanderOpen);
            }
        }

        public ICommand ToggleInputDataExpanderCommand
        {
            get { return _toggleInputDataExpanderCommand; }
        }

        /// <summary>
        /// Text form of the current answer-to-next-output delay. The speed commands announce it
        /// after every call, even when the delay did not change.
        /// </summary>
        public string ActualDelay
        {
            get { return Engine.SequenceInfo.Detection.AnswerToNextOutputDelay.ToInvariantString(); }
        }

      

        public bool HasSecondScreen
        {
            get { return _globalSettings.HasSecondScreen;}
        }

        /// <summary>
        /// Picks the neighbour of the given phoneme in Phonemes, forward or, when isInvertDirection
        /// is set, backward, wrapping at the ends; with checkAccepted set, accepted phonemes are
        /// skipped. Every call in this class passes false for checkAccepted. It fails when no other
        /// candidate exists.
        /// </summary>
        private bool TryGetNextPhoneme(IPhonemeInfoDataPoint currentDetectionPhonemeInfo, out IPhonemeInfoDataPoint nextDetectionPhonemeInfo, bool isInvertDirection, bool checkAccepted)
        {
            if (!isInvertDirection)
            {
                if (TryGetNextPhonemeForward(currentDetectionPhonemeInfo, out nextDetectionPhonemeInfo, checkAccepted))
                {
                    return true;
                }
            }
            else
            {
                if (TryGetNextPhonemeBackward(currentDetectionPhonemeInfo, out nextDetectionPhonemeInfo, checkAccepted))
                {
                    return true;
                }
            }
            nextDetectionPhonemeInfo = null;
            return false;
        }

        /// <summary>
        /// Searches from just before the current index down to 0, then wraps from the end back to
        /// just after the current index, so the current phoneme itself is never returned. Example
        /// with 4 phonemes: current index 1 returns index 0, and current index 0 returns index 3. A
        /// phoneme not in the list gives index -1, so the first loop is empty and the last phoneme
        /// is returned.
        /// </summary>
        private bool TryGetNextPhonemeBackward(IPhonemeInfoDataPoint currentDetectionPhonemeInfo, out IPhonemeInfoDataPoint nextDetectionPhonemeInfo, bool checkAccepted)
        {
            var currentIndex = Phonemes.IndexOf(currentDetectionPhonemeInfo);

            for (int i = (currentIndex - 1); i >= 0; i--)
            {
                var candidateDetectionPhonemeInfo = Phonemes[i];
                if (!checkAccepted || !candidateDetectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
                {
                    nextDetectionPhonemeInfo = candidateDetectionPhonemeInfo;
                    return true;
                }
            }

            for (int i = (Phonemes.Count - 1); i > currentIndex; i--)
            {
                var candidateDetectionPhonemeInfo = Phonemes[i];
                if (!checkAccepted || !candidateDetectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
                {
                    nextDetectionPhonemeInfo = candidateDetectionPhonemeInfo;
                    return true;
                }
            }

            nextDetectionPhonemeInfo = null;
            return false;
        }

        /// <summary>
        /// Mirror of the backward search: from just after the current index to the end, then from 0
        /// up to just before it. Example: with 4 phonemes, current index 3 returns index 0; a
        /// single phoneme that is current returns false. A phoneme not in the list gives index -1,
        /// so the first phoneme is returned.
        /// </summary>
        private bool TryGetNextPhonemeForward(IPhonemeInfoDataPoint currentDetectionPhonemeInfo, out IPhonemeInfoDataPoint nextDetectionPhonemeInfo, bool checkAccepted)
        {
            var currentIndex = Phonemes.IndexOf(currentDetectionPhonemeInfo);

            for (int i = (currentIndex + 1); i < Phonemes.Count; i++)
            {
                var candidateDetectionPhonemeInfo = Phonemes[i];
                if (!checkAccepted || !candidateDetectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
                {
                    nextDetectionPhonemeInfo = candidateDetectionPhonemeInfo;
                    return true;
                }
            }

            for (int i = 0; i < currentIndex; i++)
            {
                var candidateDetectionPhonemeInfo = Phonemes[i];
                if (!checkAccepted || !candidateDetectionPhonemeInfo.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
                {
                    nextDetectionPhonemeInfo = candidateDetectionPhonemeInfo;
                    return true;
                }
            }

            nextDetectionPhonemeInfo = null;
            return false;
        }

        /// <summary>
        /// Decides whether playback continues after a stimulus ends. In the professional stage,
        /// single play survives only while the space key is held (a WPF keyboard query), a
        /// surviving single play is shown to listeners as a loop pulse, and either mode restarts
        /// the selected phoneme if nothing is playing. In the self-test, completion is evaluated
        /// again and the next change counts as a new presentation.
        /// </summary>
        private void OnSequenceStopped(object sender, EventArgs e)
        {
            switch (Engine.CurrentStage)
            {
                case DetectionEngineStage.ProfessionalTestRunning:
                    // Sends the loop state again so bindings refresh after the stop, even though
                    // the value has not changed.
                    Notify(() => IsPlayingLoop);
                    
                
                    if (Keyboard.IsKeyDown(Key.Space)==false)
                    {
                        IsPlayingOnce = false;
                    }

                    if (IsPlayingOnce)
                    {
                        _isPlayingLoop = true;
                        Notify(() => IsPlayingLoop);
                        _isPlayingLoop = false;
                    }
                    if ((IsPlayingLoop ||IsPlayingOnce ) && _sequenceControllerService!=null && _sequenceControllerService.PlayingStimulus == null)
                    {
                        PlayStimulus(SelectedPhonemeInfo);
                    }

                    PlayCommand.RaiseCanExecuteChanged();
                    break;
                case DetectionEngineStage.TestRunning:
                    UpdateIsTestCompleted(true);
                    _isFollowUpPresentation = false;
                    break;
                case DetectionEngineStage.TestCompleted:
                    IsPlayingLoop = false;
                    IsPlayingOnce = false;
                    break;
            }
        }

        /// <summary>
        /// Forwards the controller's mute-answered-yes event to the engine. It is subscribed in the
        /// constructor, not on entering a stage.
        /// </summary>
        private void OnMuteAnsweredWithYes(object sender, EventArgs e)
        {
            Engine.MuteAnsweredYes();
        }

        /// <summary>
        /// Read on each access, so the speed limits and step follow whatever configuration is
        /// current at that moment, unlike the values copied in the constructor.
        /// </summary>
        private ISessionTemplateConfiguration CurrentConfiguration{
	        get{
	            return _sessionTemplateConfigurationSelectionService.Configurations.Current;
	        }
	    }

        /// <summary>
        /// An answer is accepted only while the sequence is waiting for one and no stimulus is
        /// playing. SetPhonemeDetected and ReplayPhoneme use the same condition.
        /// </summary>
        private bool CanSetPhonemeNotDetected(object arg)
        {
            return 
                Engine.SequenceInfo != null && 
                Engine.SequenceInfo.IsUserReactionRequired && 
                !Engine.SequenceInfo.IsStimulusPlaying;
        }

        /// <summary>
        /// Clears the waiting flag before reporting, so the re-query at the end disables the answer
        /// buttons. The controller then receives the answer as not detected.
        /// </summary>
        private void SetPhonemeNotDetected(object arg)
        {
            if (!CanSetPhonemeNotDetected(arg))
            {
                return;
            }

            Engine.SequenceInfo.UpdateIsUserReactionRequired(false);
            _sequenceControllerService.ReportUserReaction(false);

            UpdateButtonStates();
        }

        private bool CanSetPhonemeDetected(object arg)
        {
            return
                Engine.SequenceInfo != null &&
                Engine.SequenceInfo.IsUserReactionRequired &&
                !Engine.SequenceInfo.IsStimulusPlaying;
        }

        /// <summary>
        /// Same order as SetPhonemeNotDetected, but reports the phoneme as detected.
        /// </summary>
        private void SetPhonemeDetected(object arg)
        {
            if (!CanSetPhonemeDetected(arg))
            {
                return;
            }

            Engine.SequenceInfo.UpdateIsUserReactionRequired(false);
            _sequenceControllerService.ReportUserReaction(true);
            
            UpdateButtonStates();
        }

        /// <summary>
        /// Adds a presentation limit to the answer condition. Example: with 2 presentations
        /// allowed, a replay is possible after the first presentation but not after the second.
        /// </summary>
        private bool CanReplayPhoneme(object arg)
        {
            return
                Engine.SequenceInfo != null &&
                Engine.SequenceInfo.IsUserReactionRequired &&
                !Engine.SequenceInfo.IsStimulusPlaying &&
                _sequenceControllerService.NumberOfPresentations < Engine.SequenceInfo.Detection.NumberOfPresentationsAllowed;
        }

        /// <summary>
        /// Clears the waiting flag and asks the controller to present the stimulus again; the
        /// answer is given after the replay.
        /// </summary>
        private void ReplayPhoneme(object obj)
        {
            if (!CanReplayPhoneme(obj))
            {
                return;
            }

            Engine.SequenceInfo.UpdateIsUserReactionRequired(false);
            _sequenceControllerService.Replay();
            
            UpdateButtonStates();
        }

        private bool CanToggleInputDataExpander(object param)
        {
            return true;
        }

        /// <summary>
        /// Flips the input data panel, which the constructor opens by default.
        /// </summary>
        private void ToggleInputDataExpander(object param)
        {
            if (!CanToggleInputDataExpander(param))
            {
                return;
            }
            IsInputDataExpanderOpen = !IsInputDataExpanderOpen;
        }

        /// <summary>
        /// Speed goes up by shortening the answer-to-next-output delay, so an increase is allowed
        /// only while the delay is above the configured minimum.
        /// </summary>
        private bool CanIncreaseSpeed(object arg)
        {
            return Engine.SequenceInfo.Detection.AnswerToNextOutputDelay > CurrentConfiguration.Detection.MinAnswToOutDelay;
        }


        /// <summary>
        /// Shortens the delay by a fixed share of the default delay and clamps it at the minimum.
        /// Example: default 2000 and relative step 10 give 2000 * 10 / 100 = 200; from 1100 with
        /// minimum 1000, Math.Max(900, 1000) leaves 1000. Integer division truncates, for example
        /// 1500 * 15 / 100 = 225. Both delays are then pushed to the controller, and both speed
        /// commands are re-queried because reaching a limit also changes the other direction.
        /// </summary>
        private void IncreaseSpeed(object obj)
        {
            if (CanIncreaseSpeed(obj))
            {
                int stepSize = (CurrentConfiguration.Detection.AnswerToNextOutputDelayDefault * CurrentConfiguration.Detection.RelativeAnswerStep) / 100;

                Engine.SequenceInfo.Detection.AnswerToNextOutputDelay = Math.Max(Engine.SequenceInfo.Detection.AnswerToNextOutputDelay - stepSize, CurrentConfiguration.Detection.MinAnswToOutDelay);

                _sequenceControllerService.AnswerToNextOutputDelay = Engine.SequenceInfo.Detection.AnswerToNextOutputDelay;
                _sequenceControllerService.PhonemeToPhonemeDelay = Engine.SequenceInfo.Detection.PhonemeToPhonemeDelay;

                _increaseSpeedCommand.RaiseCanExecuteChanged();
                _decreaseSpeedCommand.RaiseCanExecuteChanged();
            }
            Notify(() => ActualDelay);
        }


        private bool CanDecreaseSpeed(object arg)
        {
            return Engine.SequenceInfo.Detection.AnswerToNextOutputDelay < CurrentConfiguration.Detection.MaxAnswToOutDelay;
        }


        /// <summary>
        /// Lengthens the delay by the same step and clamps it at the maximum. Example: step 200,
        /// delay 2900 and maximum 3000 give Math.Min(3100, 3000) = 3000, after which
        /// CanDecreaseSpeed is false.
        /// </summary>
        private void DecreaseSpeed(object obj)
        {
            if (CanDecreaseSpeed(obj))
            {
                int stepSize = (CurrentConfiguration.Detection.AnswerToNextOutputDelayDefault * CurrentConfiguration.Detection.RelativeAnswerStep) / 100;

                Engine.SequenceInfo.Detection.AnswerToNextOutputDelay = Math.Min(Engine.SequenceInfo.Detection.AnswerToNextOutputDelay + stepSize, CurrentConfiguration.Detection.MaxAnswToOutDelay);

                _sequenceControllerService.AnswerToNextOutputDelay = Engine.SequenceInfo.Detection.AnswerToNextOutputDelay;
                _sequenceControllerService.PhonemeToPhonemeDelay = Engine.SequenceInfo.Detection.PhonemeToPhonemeDelay;

                _increaseSpeedCommand.RaiseCanExecuteChanged();
                _decreaseSpeedCommand.RaiseCanExecuteChanged();
            }
            Notify(() => ActualDelay);
        }

        /// <summary>
        /// Re-queries the self-test answer commands, first as a group and then one by one.
        /// </summary>
        private void UpdateButtonStates()
        {
            _detectionCommandGroup.RaiseCanExecuteChanged();
            _selectPhonemeDetectedCommand.RaiseCanExecuteChanged();
            _selectPhonemeNotDetectedCommand.RaiseCanExecuteChanged();
            _replayPhonemeCommand.RaiseCanExecuteChanged();
        }
    }
}
