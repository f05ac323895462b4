/*
 * Drives a hearing-test session as a wizard through three tests (detection, then recognition and
 * distinction), plus stages that confirm deleting results or quitting. UI commands post a
 * SessionEngineUserAction, or move the engine into the right stage with EnsureInStages and then
 * post one; each Process…Stage method waits for that action and returns the next stage or finishes
 * the workflow. OnCurrentSessionPropertyChanged runs whenever the session, the session's
 * properties, the current test result or the recognition settings change. It rebuilds the three
 * overview info objects from the session configuration and the detection results, and can switch
 * between the two overview stages. After the stage loop ends, RunInternal picks whether the
 * session management view or the results view comes next.
 */
using Norlebex.PhonemeTest.ApplicationServices.Common;
using System;
using Norlebex.Core;
using System.Collections.ObjectModel;
using System.Linq;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    /// <summary>
    /// Abstract engine: subclasses supply the three Show… hooks that put the matching views on
    /// screen, while this class owns stage order, commands and session bookkeeping.
    /// </summary>
    public abstract class SessionWorkflowEngine : WizardWorkflowEngineBase<ShutdownSupportedWorkflowResult, SessionEngineStage, SessionEngineUserAction>, ISessionWizard, IShutdownSupportedWorkflow
    {
        private readonly IWorkflowFactory _workflowFactory;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly ITestResultsService _testResultsService;
        private readonly IRecognitionFactory _recognitionFactory;
        private readonly IDistinctionFactory _distinctionFactory;
        private readonly IViewsController _viewsController;
        private readonly IAnalyticsSessionManager _analyticsSessionManager;
        private readonly IGlobalSettings _globalSettings;

        /// <summary>
        /// Stage the user was in when they last chose an action in an overview stage; the delete,
        /// result and quit stages return here when their action is not a confirmation.
        /// </summary>
        private SessionEngineStage _lastEngineStage;
        /// <summary>
        /// Set once the start detection command is accepted and never cleared in this class;
        /// exposed through IsDetectionTestExecuted.
        /// </summary>
        private bool _isDetectionTestExecuted;
        /// <summary>
        /// Chosen by the two start distinction commands just before they post StartDistinction. The
        /// overview stage reads it to pick the distinction variant and the matching completion
        /// check.
        /// </summary>
        private bool _isHighFreqDistinction;

        /// <summary>
        /// Test whose results preview the recognition/distinction overview shows on its next pass;
        /// set only after a test completes, and reset to ViewType.None right after that pass.
        /// </summary>
        private ViewType _lastViewRelevantTestForResults;
        /// <summary>
        /// Backing objects for the public overview info properties; the stage code writes
        /// IsTestCompleted on these fields directly, while the rebuild goes through the interface
        /// properties.
        /// </summary>
        private readonly OverviewInfo _recognitionOverviewInfo = new OverviewInfo();
        private readonly OverviewInfo _distinctionOverviewInfo = new OverviewInfo();
        private readonly OverviewInfo _detectionOverviewInfo = new OverviewInfo();

        /// <summary>
        /// Every stage the base engine may enter; ProcessCurrentStage handles each of them and
        /// throws for anything else.
        /// </summary>
        private static readonly SessionEngineStage[] AvailableSessionEngineStages =
        {
            SessionEngineStage.RecognitionDistinctionOverview,
            SessionEngineStage.DetectionOverview,
            SessionEngineStage.DeleteDetection,
            SessionEngineStage.DeleteRecognition,
            SessionEngineStage.DeleteDistinction,
            SessionEngineStage.ResultOverview,
            SessionEngineStage.QuitSession
        };

        /// <summary>
        /// Called at the start of each overview stage and of the result overview stage, before the
        /// engine blocks waiting for a user action.
        /// </summary>
        protected abstract void ShowOverviewStage();
        /// <summary>
        /// Shown by RunInternal when the loop ends without shutdown, unless the results tab was
        /// selected or the workflow ended Successful.
        /// </summary>
        protected abstract void ShowSessionManagement();
        /// <summary>
        /// Shown by RunInternal when the results tab was selected or the workflow ended Successful
        /// (quit with save).
        /// </summary>
        protected abstract void ShowSessionResults();

        #region Constructors
        /// <summary>
        /// Every service is null-checked before use. The current session and its TestConditions
        /// must already exist, because the notes are read from them here.
        /// </summary>
        protected SessionWorkflowEngine(ILogService logService,
                                        ISessionManagementService sessionManagementService,
                                        ITestResultsService testResultsService,
                                        IRecognitionFactory recognitionFactory,
                                        IDistinctionFactory distinctionFactory,
                                        IWorkflowWithBackgroundTaskContext engineContext,
                                        SessionEngineStage initialState,
                                        IWorkflowFactory workflowFactory,
                                        IGlobalSettings globalSettings,
                                        IViewsController viewsController,
                                        IAnalyticsSessionManager analyticsSessionManager)
            : base(logService, engineContext, AvailableSessionEngineStages, initialState)
        {
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _testResultsService = Guard.ArgumentNotNull(testResultsService, "testResultsService");
            _recognitionFactory = Guard.ArgumentNotNull(recognitionFactory, "recognitionFactory");
            _distinctionFactory = Guard.ArgumentNotNull(distinctionFactory, "distinctionFactory");
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _analyticsSessionManager = Guard.ArgumentNotNull(analyticsSessionManager, "analyticsSessionManager");

            // Start commands have CanExecute predicates so the UI can disable them; their Execute
            // methods check the same predicate again before posting an action.
            StartDetectionCommand = new Command(StartDetectionCommandExecute, StartDetectionCommandCanExecute);
            DeleteDetectionCommand = new Command(DeleteDetectionCommandExecute);
            ConfirmDeleteDetectionCommand = new Command(ConfirmDeleteDetectionCommandExecute);
            ShowDetectionHelpCommand = new Command(ShowDetectionHelpCommandExecute);
            _isDetectionTestExecuted = false;

            StartRecognitionCommand = new Command(StartRecognitionCommandExecute, StartRecognitionCommandCanExecute);
            DeleteRecognitionCommand = new Command(DeleteRecognitionCommandExecute);
            ConfirmDeleteRecognitionCommand = new Command(ConfirmDeleteRecognitionCommandExecute);
            ShowRecognitionHelpCommand = new Command(ShowRecognitionHelpCommandExecute);

            StartDistinctionHiFreqCommand = new Command(StartDistinctionHiFreqCommandExecute, StartDistinctionHiFreqCommandCanExecute);
            StartDistinctionVowelCommand = new Command(StartDistinctionVowelCommandExecute, StartDistinctionVowelCommandCanExecute);
            DeleteDistinctionCommand = new Command(DeleteDistinctionCommandExecute, DeleteDistinctionCommandCanExecute);
            ConfirmDeleteDistinctionCommand = new Command(ConfirmDeleteDistinctionCommandExecute);
            ShowDistinctionHelpCommand = new Command(ShowDistinctionHelpCommandExecute);

            ConfirmQuitSessionCommand = new Command(ConfirmQuitSessionCommandExecute);
            ShowResultsViewCommand = new Command(ShowResultsPreviewCommandExecute, ShowResultsPreviewCommandCanExecute);
            CancelCommand = new Command(CancelCommandExecute);
            // Help overlays only need hiding; no user action is posted, so the waiting stage keeps
            // waiting.
            CloseHelpCommand = new Command(o => viewsController.HideOverlay());

            CurrentTestResult = testResultsService.CurrentTestResult;
            // Session notes are a working copy edited by the quit dialog and written back to the
            // session in the quit stage.
            SessionNotes = sessionManagementService.CurrentSession.Session.TestConditions.Settings;

            // init start settings
            DetectionOverviewInfo.IsSkipTestAllowed = false;
            DetectionOverviewInfo.StartInTrainingMode = false;
            DetectionOverviewInfo.StartInSelfTestMode = globalSettings.StartInSelfTestModeDefault;
            RecognitionOverviewInfo.StartInTrainingMode = globalSettings.StartTestsInTrainingModeDefault;
            RecognitionOverviewInfo.StartInShortTestMode = globalSettings.StartTestInShortModeDefault;
            DistinctionOverviewInfo.StartInTrainingMode = globalSettings.StartTestsInTrainingModeDefault;

            // Changing recognition options, such as short mode, triggers a rebuild, because the
            // recognition time estimate depends on StartInShortTestMode.
            RecognitionOverviewInfo.PropertyChanged += (s, a) => OnCurrentSessionPropertyChanged();

            testResultsService.CurrentTestResultChanged += (s, a) => OnCurrentSessionPropertyChanged();
            // Subscribes to the session object present at construction; CurrentSessionChanged
            // below covers the session being replaced.
            sessionManagementService.CurrentSession.PropertyChanged += (s, a) => OnCurrentSessionPropertyChanged();
            sessionManagementService.CurrentSessionChanged += (s, a) => OnCurrentSessionPropertyChanged();

            // Runs once now so the overview lists, the skip flag and the starting stage match the
            // session before the first stage runs.
            OnCurrentSessionPropertyChanged();
        }
        #endregion Constructors


        #region Overrides of WorkflowEngineBase<ShutdownSupportedWorkflowResult,SessionEngineStage,SessionEngineUserAction>
        /// <summary>
        /// Runs the stage loop to its end, then chooses the follow-up view. A Shutdown result
        /// returns at once without showing any view.
        /// </summary>
        protected override ShutdownSupportedWorkflowResult RunInternal()
        {
            var result = RunEngine();

            if (result == ShutdownSupportedWorkflowResult.Shutdown)
                return result;

            // show session management or session results depending from the stage (after results the management is shown again)
            if (_viewsController.TabClientWasSelected)
            {
                _viewsController.TabClientWasSelected = false;
                ShowSessionManagement();
            }
            else if (_viewsController.TabResultsWasSelected)
            {
                _viewsController.TabResultsWasSelected = false;
                ShowSessionResults();
            }
            // show session results if the workflow was ended in results
            else if (result == ShutdownSupportedWorkflowResult.Successful)
            {
                ShowSessionResults();
            }
            else
            {
                ShowSessionManagement();
            }
            return result;
        }

        /// <summary>
        /// Maps the current stage to its handler; each handler blocks in WaitForUserAction and
        /// returns the next stage or a finished result.
        /// </summary>
        protected override ProcessResult ProcessCurrentStage()
        {
            switch (CurrentStage)
            {
                case SessionEngineStage.DetectionOverview:
                    return ProcessDetectionOverviewStage();
                case SessionEngineStage.RecognitionDistinctionOverview:
                    return ProcessRecognitionDistinctionOverviewStage();
                case SessionEngineStage.DeleteDetection:
                    return ProcessDeleteDetectionStage();
                case SessionEngineStage.DeleteRecognition:
                    return ProcessDeleteRecognitionStage();
                case SessionEngineStage.DeleteDistinction:
                    return ProcessDeleteDistinctionStage();
                case SessionEngineStage.ResultOverview:
                    return ProcessResultOverviewStage();
                case SessionEngineStage.QuitSession:
                    return ProcessQuitSessionStage();
                default:
                    return ThrowInvalidStage(CurrentStage);
            }
        }
        #endregion Workflow Stage methods


        /// <summary>
        /// Rebuilds every overview list from scratch: the lists are cleared first so repeated
        /// events never add duplicates, and skipping detection is disallowed until proven
        /// otherwise.
        /// </summary>
        private void OnCurrentSessionPropertyChanged()
        {
            CurrentTestResult = _testResultsService.CurrentTestResult;

            DetectionOverviewInfo.DetectionPhonemes.Clear();
            DetectionOverviewInfo.DetectionNotAcceptedPhonemes.Clear();

            RecognitionOverviewInfo.RecognitionLogatomes.Clear();
            RecognitionOverviewInfo.RecognitionNotContainedLogatomes.Clear();

            DistinctionOverviewInfo.DistinctionSequences.Clear();

            DetectionOverviewInfo.IsSkipTestAllowed = false;

            // With no session, session data or configuration, the lists stay empty, no stage
            // switch happens, and only the command states are refreshed.
            if (_sessionManagementService.CurrentSession != null && _sessionManagementService.CurrentSession.Session != null &&
                _sessionManagementService.CurrentSession.Session.Configuration != null)
            {
                // Detection
                if (_sessionManagementService.CurrentSession.Session.Configuration.Detection != null)
                {
                    // Only phonemes that are not fixed-level are tested. Before any detection
                    // results exist, each one also counts as not yet accepted.
                    if (_sessionManagementService.CurrentSession.Session.Configuration.Detection.Phonemes != null)
                    {
                        DetectionOverviewInfo.DetectionTimeExpenseEstimate = _sessionManagementService.CurrentSession.Session.Configuration.Detection.TimeExpenseEstimate;

                        foreach (var phoneme in _sessionManagementService.CurrentSession.Session.Configuration.Detection.Phonemes)
                        {
                            if (phoneme.IsFixedLevel)
                                continue;

                            DetectionOverviewInfo.DetectionPhonemes.Add(phoneme);

                            DetectionOverviewInfo.IsSkipTestAllowed = false;
                            DetectionOverviewInfo.DetectionNotAcceptedPhonemes.Add(phoneme);
                        }
                    }
                }

                // Once detection results exist, the not-accepted list is rebuilt from them.
                // Skipping stays allowed only if no tested phoneme is unaccepted; an empty result
                // list also allows it.
                if (_sessionManagementService.CurrentSession.Session.Detection != null)
                {
                    if (_sessionManagementService.CurrentSession.Session.Detection.Phonemes != null)
                    {
                        DetectionOverviewInfo.IsSkipTestAllowed = true;
                        DetectionOverviewInfo.DetectionNotAcceptedPhonemes.Clear();

                        foreach (var phoneme in _sessionManagementService.CurrentSession.Session.Detection.Phonemes)
                        {
                            // Example: configured phonemes A, B, C and results where only B is not
                            // accepted give DetectionPhonemes [A, B, C], NotAccepted [B] and no
                            // skip. If all are accepted, NotAccepted is empty and skip is allowed.
                            if (!phoneme.IsFixedLevel && !phoneme.PhonemeAudibility.IsAccepted)
                            {
                                DetectionOverviewInfo.IsSkipTestAllowed = false;

                                IPhonemeInfo phonemeInfo = null;
                                if (DetectionOverviewInfo.DetectionPhonemes != null)
                                {
                                    // The configured info object, not the result phoneme, goes
                                    // into the list; if several share the type, the last match
                                    // wins.
                                    foreach (var currentPhoneme in DetectionOverviewInfo.DetectionPhonemes)
                                    {
                                        if (currentPhoneme.PhonemeType == phoneme.PhonemeType)
                                        {
                                            phonemeInfo = currentPhoneme;
                                        }
                                    }
                                }

                                // An unaccepted result phoneme with no configured counterpart is
                                // left out of the list but still blocks skipping.
                                if (phonemeInfo != null)
                                {
                                    DetectionOverviewInfo.DetectionNotAcceptedPhonemes.Add(phonemeInfo);
                                }
                            }
                        }
                    }
                }

                // Recognition
                if (_sessionManagementService.CurrentSession.Session.Configuration.Recognition != null)
                {
                    // Short mode uses the short configuration's estimate only when one is
                    // configured, otherwise the full recognition estimate.
                    RecognitionOverviewInfo.RecognitionTimeExpenseEstimate = RecognitionOverviewInfo.StartInShortTestMode && _sessionManagementService.CurrentSession.Session.Configuration.RecognitionShort != null ?
                        _sessionManagementService.CurrentSession.Session.Configuration.RecognitionShort.TimeExpenseEstimate : _sessionManagementService.CurrentSession.Session.Configuration.Recognition.TimeExpenseEstimate;

                    if (_sessionManagementService.CurrentSession.Session.Detection != null)
                    {
                        // Logatome lists are built only after detection; the test configuration
                        // and sequence template are dereferenced without null checks.
                        ObservableCollection<IRecognitionLogatomeInfo> logatomeInfos = _sessionManagementService.CurrentSession.Session.Configuration.Recognition.TestConfiguration.SequenceTemplate.Logatomes;
                        if (logatomeInfos != null)
                        {
                            foreach (var logatomeInfo in logatomeInfos)
                            {
                                if (logatomeInfo.ItemType == RecognitionItemType.TestStimulus)
                                {
                                    if (_sessionManagementService.CurrentSession.Session.Detection.Phonemes != null)
                                    {
                                        foreach (var phoneme in _sessionManagementService.CurrentSession.Session.Detection.Phonemes)
                                        {
                                            // Logatome and phoneme types are matched by their
                                            // numeric enum values. A stimulus goes into the
                                            // recognition list only if its phoneme is both audible
                                            // and accepted, otherwise into the not-contained list.
                                            // A stimulus with no matching phoneme goes into
                                            // neither list.
                                            if ((int)logatomeInfo.LogatomeType == (int)phoneme.PhonemeType)
                                            {
                                                if (phoneme.PhonemeAudibility.IsAudible && phoneme.PhonemeAudibility.IsAccepted)
                                                {
                                                    RecognitionOverviewInfo.RecognitionLogatomes.Add(logatomeInfo);
                                                }
                                                else
                                                {
                                                    RecognitionOverviewInfo.RecognitionNotContainedLogatomes.Add(logatomeInfo);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Distinction
                if (_sessionManagementService.CurrentSession.Session.Configuration.Distinction != null)
                {
                    DistinctionOverviewInfo.DistinctionTimeExpenseEstimate = _sessionManagementService.CurrentSession.Session.Configuration.Distinction.TimeExpenseEstimate;

                    if (_sessionManagementService.CurrentSession.Session.Detection != null)
                    {
                        // Distinction sequences need both detection results and a current test
                        // result, because the candidate phonemes come from the result.
                        if (CurrentTestResult != null)
                        {
                            // select all audible phonemes from the result
                            var phonemesToBeTested = CurrentTestResult.PhonemesToBeTestedInDistinction;
                            var audiblePhonemes = new System.Collections.Generic.List<PhonemeType>();
                            if (phonemesToBeTested != null)
                            {
                                // A candidate phoneme counts as audible only if the detection
                                // results hold it as audible and accepted.
                                foreach (var phonemeResult in phonemesToBeTested)
                                {
                                    if (_sessionManagementService.CurrentSession.Session.Detection.Phonemes != null)
                                    {
                                        foreach (var phoneme in _sessionManagementService.CurrentSession.Session.Detection.Phonemes)
                                        {
                                            if (phonemeResult.PhonemeType == phoneme.PhonemeType && phoneme.PhonemeAudibility.IsAudible && phoneme.PhonemeAudibility.IsAccepted)
                                            {
                                                audiblePhonemes.Add(phonemeResult.PhonemeType);
                                            }
                                        }
                                    }
                                }
                            }

                            if (_sessionManagementService.CurrentSession.Session.Configuration.Distinction.SequenceTemplates != null)
                            {
                                foreach (var templateSequence in _sessionManagementService.CurrentSession.Session.Configuration.Distinction.SequenceTemplates)
                                {
                                    // A template is offered only if both its test and carrier
                                    // phonemes are audible. Example: audible {S, Sch}: a template
                                    // with test S and carrier Sch is kept; one with carrier O is
                                    // dropped.
                                    if (audiblePhonemes.Contains(templateSequence.TestPhoneme) && audiblePhonemes.Contains(templateSequence.CarrierPhoneme))
                                    {
                                        DistinctionOverviewInfo.DistinctionSequences.Add(templateSequence);
                                    }
                                }
                            }
                        }
                    }
                }


                // Close Detection stage if no detection test is required but other 
                // tests should be executed
                if (DetectionOverviewInfo.IsSkipTestAllowed && CurrentStage == SessionEngineStage.DetectionOverview)
                {
                    DetectionOverviewInfo.IsTestCompleted = true;

                    CurrentStage = SessionEngineStage.RecognitionDistinctionOverview;
                }
                else if (!DetectionOverviewInfo.IsTestCompleted && CurrentStage == SessionEngineStage.RecognitionDistinctionOverview)
                {
                    CurrentStage = SessionEngineStage.DetectionOverview;
                }
            }

            // These CanExecute predicates read session and result state that may just have
            // changed, so bound controls are told to requery.
            StartDistinctionHiFreqCommand.RaiseCanExecuteChanged();
            StartDistinctionVowelCommand.RaiseCanExecuteChanged();

            StartRecognitionCommand.RaiseCanExecuteChanged();
        }

        #region Stage methods
        /// <summary>
        /// Shows the detection overview and waits; a missing action is treated as a shutdown of the
        /// whole workflow.
        /// </summary>
        private ProcessResult ProcessDetectionOverviewStage()
        {
            ShowOverviewStage();

            var action = WaitForUserAction();
            if (!action.HasValue)
                return FinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);

            // Remembered so a cancelled delete or quit returns to the detection overview.
            _lastEngineStage = CurrentStage;

            switch (action.Value)
            {
                case SessionEngineUserAction.StartDetection:
                    // The chosen self-test option becomes the default for later sessions before
                    // the test runs.
                    _globalSettings.StartInSelfTestModeDefault = DetectionOverviewInfo.StartInSelfTestMode;

                    ShutdownSupportedWorkflowResult workflowStatus =
                        _workflowFactory.CreateWorkflow<Detection.DetectionWorkflow>().Initialize(_detectionOverviewInfo.StartInSelfTestMode).Run();

                    // Only a successful run marks detection complete. Recognition and distinction
                    // data are then built from the new detection results, so they must be created
                    // after the detection workflow and not before.
                    if (workflowStatus == ShutdownSupportedWorkflowResult.Successful)
                    {
                        _detectionOverviewInfo.IsTestCompleted = true;
                        _sessionManagementService.SaveSession();

                        // Short mode picks the short recognition configuration here without the
                        // null fallback used for the time estimate.
                        _sessionManagementService.CurrentSession.Session.SetRecognition(
                            _recognitionFactory.Initialize(_sessionManagementService.CurrentSession.Session.Detection, 
                            _recognitionOverviewInfo.StartInShortTestMode ? _sessionManagementService.CurrentSession.Session.Configuration.RecognitionShort : _sessionManagementService.CurrentSession.Session.Configuration.Recognition));
                        _sessionManagementService.CurrentSession.Session.SetDistinction(_distinctionFactory.Initialize(_sessionManagementService.CurrentSession.Session.Detection,
                                                                _testResultsService.CurrentTestResult.PhonemesToBeTestedInDistinction,
                                                                _sessionManagementService.CurrentSession.Session.Configuration.Distinction));

                        // Only self-test runs queue the detection results preview for the next
                        // overview pass.
                        if (_detectionOverviewInfo.StartInSelfTestMode)
                        {
                            _lastViewRelevantTestForResults = ViewType.Detection;
                        }

                        return MoveToStage(SessionEngineStage.RecognitionDistinctionOverview);
                    }

                    // A run that is not successful is still saved, and the wizard stays in the
                    // detection overview so the test can be repeated.
                    _sessionManagementService.SaveSession();

                    return MoveToStage(SessionEngineStage.DetectionOverview);

                case SessionEngineUserAction.DeleteDetectionResult:
                    return MoveToStage(SessionEngineStage.DeleteDetection);

                // Save defaults to on, and the notes are reloaded from the session so the quit
                // dialog starts from stored values.
                case SessionEngineUserAction.Shutdown:
                    IsSaveSessionEnabled = true;
                    SessionNotes = _sessionManagementService.CurrentSession.Session.TestConditions.Settings;
                    _viewsController.ShowOverlay(OverlayType.QuitSession, this);
                    return MoveToStage(SessionEngineStage.QuitSession);
            }

            // Any other action, including one the switch does not list, ends the workflow as
            // Canceled.
            return FinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
        }

        /// <summary>
        /// Shows the overview and, if a test has just completed and previews are enabled, its
        /// results overlay once; the flag is cleared even when no preview is shown.
        /// </summary>
        private ProcessResult ProcessRecognitionDistinctionOverviewStage()
        {
            ShowOverviewStage();

            if (_lastViewRelevantTestForResults != ViewType.None && _globalSettings.ShowPreviewResultsAfterTest)
            {
                _viewsController.ShowTestResultsOverlay(OverlayType.TestResultsPreview, _lastViewRelevantTestForResults);
            }
            _lastViewRelevantTestForResults = ViewType.None;

            var action = WaitForUserAction();
            if (!action.HasValue)
                return FinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);

            _lastEngineStage = CurrentStage;

            switch (action.Value)
            {
                // These two confirmations are not expected here; they leave the switch and reach
                // the Canceled finish below.
                case SessionEngineUserAction.ConfirmDeleteDetectionResult:
                    break;
                case SessionEngineUserAction.ConfirmDeleteDistinctionResult:
                    break;

                case SessionEngineUserAction.StartRecognition:
                    // The chosen short-mode option is stored as the default before the run.
                    // Completion is read back from the session afterwards, so the session must
                    // already hold recognition data.
                    _globalSettings.StartTestInShortModeDefault = RecognitionOverviewInfo.StartInShortTestMode;
                    
                    _workflowFactory.CreateWorkflow<Recognition.RecognitionWorkflow>().Initialize(_recognitionOverviewInfo.StartInTrainingMode, _recognitionOverviewInfo.StartInShortTestMode).Run();

                    _recognitionOverviewInfo.IsTestCompleted = _sessionManagementService.CurrentSession.Session.Recognition.IsCompleted;

                    _sessionManagementService.SaveSession();

                    if (_recognitionOverviewInfo.IsTestCompleted)
                    {
                        _lastViewRelevantTestForResults = ViewType.Recognition;
                    }

                    return MoveToStage(SessionEngineStage.RecognitionDistinctionOverview);


                // The variant chosen by the last start distinction command is run. Completion is
                // judged only for that variant, through properties that are valid here because the
                // current stage is this overview.
                case SessionEngineUserAction.StartDistinction:
                    
                    _workflowFactory.CreateWorkflow<Distinction.DistinctionWorkflow>().Initialize(
                        _distinctionOverviewInfo.StartInTrainingMode,
                        _isHighFreqDistinction).Run();

                    // Example: after a hi-freq run where the results service reports no more
                    // hi-freq sequences, IsTestCompleted becomes true and the distinction preview
                    // is queued.
                    _distinctionOverviewInfo.IsTestCompleted = _isHighFreqDistinction ? AreAllDistinctionSequencesHiFreqFinished : AreAllDistinctionSequencesVowelFinished;

                    _sessionManagementService.SaveSession();

                    if (_distinctionOverviewInfo.IsTestCompleted)
                    {
                        _lastViewRelevantTestForResults = ViewType.Distinction;
                    }

                    return MoveToStage(SessionEngineStage.RecognitionDistinctionOverview);

                case SessionEngineUserAction.DeleteDetectionResult:
                    return MoveToStage(SessionEngineStage.DeleteDetection);

                case SessionEngineUserAction.DeleteRecognitionResult:
                    return MoveToStage(SessionEngineStage.DeleteRecognition);

                case SessionEngineUserAction.DeleteDistinctionResult:
                    return MoveToStage(SessionEngineStage.DeleteDistinction);

                case SessionEngineUserAction.Shutdown:
                    IsSaveSessionEnabled = true;
                    SessionNotes = _sessionManagementService.CurrentSession.Session.TestConditions.Settings;
                    _viewsController.ShowOverlay(OverlayType.QuitSession, this);
                    return MoveToStage(SessionEngineStage.QuitSession);
            }

            // Unlisted actions, and the two confirmations above, end the workflow as Canceled.
            return FinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
        }


        /// <summary>
        /// The delete overlay is already on screen, shown by the delete command. Confirming moves
        /// to the detection overview, because the reset results require detection again; any other
        /// answer returns to the stage that was left.
        /// </summary>
        private ProcessResult ProcessDeleteDetectionStage()
        {
            var action = WaitForUserAction();
            if (action.HasValue && action.Value == SessionEngineUserAction.ConfirmDeleteDetectionResult)
            {
                return MoveToStage(SessionEngineStage.DetectionOverview);
            }

            return MoveToStage(_lastEngineStage);
        }
        /// <summary>
        /// A confirmed recognition delete returns to the recognition/distinction overview;
        /// cancelling or no action returns to the previous stage.
        /// </summary>
        private ProcessResult ProcessDeleteRecognitionStage()
        {
            var action = WaitForUserAction();
            if (action.HasValue && action.Value == SessionEngineUserAction.ConfirmDeleteRecognitionResult)
            {
                return MoveToStage(SessionEngineStage.RecognitionDistinctionOverview);
            }

            return MoveToStage(_lastEngineStage);
        }
        /// <summary>
        /// Same pattern for distinction: confirmation returns to the recognition/distinction
        /// overview, anything else to the stage that was left.
        /// </summary>
        private ProcessResult ProcessDeleteDistinctionStage()
        {
            var action = WaitForUserAction();
            if (action.HasValue && action.Value == SessionEngineUserAction.ConfirmDeleteDistinctionResult)
            {
                return MoveToStage(SessionEngineStage.RecognitionDistinctionOverview);
            }

            return MoveToStage(_lastEngineStage);
        }

        /// <summary>
        /// Waits for any action, or none, and then always returns to the previous stage.
        /// </summary>
        private ProcessResult ProcessResultOverviewStage()
        {
            ShowOverviewStage();

            WaitForUserAction();

            return MoveToStage(_lastEngineStage);
        }

        private ProcessResult ProcessQuitSessionStage()
        {
            var action = WaitForUserAction();

            // Notes edited in the quit dialog are written back before the action is checked, so
            // they stick even when quitting is cancelled.
            _sessionManagementService.CurrentSession.Session.TestConditions.Settings = SessionNotes;

            if (action.HasValue)
            {
                switch (action.Value)
                {
                    // Quitting without saving ends as Canceled, which RunInternal follows with
                    // session management; quitting with save ends as Successful and leads to the
                    // results view.
                    case SessionEngineUserAction.ConfirmQuitSession:
                        return FinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);

                    case SessionEngineUserAction.ConfirmQuitSessionAndSave:
                        return FinishWorkflow(ShutdownSupportedWorkflowResult.Successful);
                }
            }

            // Anything else, including a Shutdown request or no action, dismisses the quit stage
            // and returns to the previous stage.
            return MoveToStage(_lastEngineStage);
        }



        #endregion Stage methods

        #region Commands
        public Command StartDetectionCommand { get; private set; }
        /// <summary>
        /// Execute checks CanExecute again because the command can be invoked without the UI
        /// consulting CanExecute first.
        /// </summary>
        private void StartDetectionCommandExecute(object commandParameter)
        {
            if (!StartDetectionCommandCanExecute(commandParameter))
                return;

            _isDetectionTestExecuted = true;

            // Makes sure the engine is in the detection overview, so the posted StartDetection is
            // handled by that stage.
            EnsureInStages(SessionEngineStage.DetectionOverview);
            SetUserAction(SessionEngineUserAction.StartDetection);
        }
        /// <summary>
        /// Detection can be started only until it is marked completed; deleting detection results
        /// enables it again.
        /// </summary>
        private bool StartDetectionCommandCanExecute(object arg)
        {
            return !_detectionOverviewInfo.IsTestCompleted;
        }

        public Command DeleteDetectionCommand { get; private set; }
        /// <summary>
        /// Shows the confirmation overlay first, then lets the current overview stage move into the
        /// DeleteDetection stage.
        /// </summary>
        private void DeleteDetectionCommandExecute(object commandParameter)
        {
            _viewsController.ShowOverlay(OverlayType.DetectionDeleteResults, this);
            SetUserAction(SessionEngineUserAction.DeleteDetectionResult);
        }

        public Command ConfirmDeleteDetectionCommand { get; private set; }
        /// <summary>
        /// Recognition and distinction depend on detection, so deleting detection clears every
        /// distinction sequence, the recognition completion and each phoneme's measurement data.
        /// The session itself is dereferenced without null checks.
        /// </summary>
        private void ConfirmDeleteDetectionCommandExecute(object commandParameter)
        {
            if (_sessionManagementService.CurrentSession.Session.Distinction != null && _sessionManagementService.CurrentSession.Session.Distinction.Sequences != null)
            {
                foreach (IDistinctionSequence sequences in _sessionManagementService.CurrentSession.Session.Distinction.Sequences)
                {
                    sequences.IsCompleted = false;
                }
            }

            if (_sessionManagementService.CurrentSession.Session.Recognition != null)
            {
                _sessionManagementService.CurrentSession.Session.Recognition.IsCompleted = false;
            }

            if (_sessionManagementService.CurrentSession.Session.Detection != null)
            {
                if (_sessionManagementService.CurrentSession.Session.Detection.Phonemes != null)
                {
                    foreach (var item in _sessionManagementService.CurrentSession.Session.Detection.Phonemes)
                    {
                        item.ResetMeasurementData();
                    }
                }
            }

            _detectionOverviewInfo.IsTestCompleted = false;
            _sessionManagementService.SaveSession();
            _viewsController.HideOverlay();
            // The DeleteDetection stage turns this confirmation into a move to the detection
            // overview.
            SetUserAction(SessionEngineUserAction.ConfirmDeleteDetectionResult);
        }

        public Command ShowDetectionHelpCommand { get; private set; }
        private void ShowDetectionHelpCommandExecute(object commandParameter)
        {
            _viewsController.ShowOverlay(OverlayType.DetectionHelp, this);
        }

        public Command StartRecognitionCommand { get; private set; }
        private void StartRecognitionCommandExecute(object commandParameter)
        {
            if (!StartRecognitionCommandCanExecute(commandParameter))
                return;

            EnsureInStages(SessionEngineStage.RecognitionDistinctionOverview);
            SetUserAction(SessionEngineUserAction.StartRecognition);
        }
        /// <summary>
        /// With no test result, recognition can always start; otherwise any completed recognition
        /// sequence in the result counts as done.
        /// </summary>
        private bool StartRecognitionCommandCanExecute(object arg)
        {
            if (_testResultsService.CurrentTestResult == null)
                return true;

            var recognitionDone = false;
            if (_testResultsService.CurrentTestResult.RecognitionSequenceInfos != null)
            {
                foreach (var recognitionSequenceInfo in _testResultsService.CurrentTestResult.RecognitionSequenceInfos)
                {
                    if (recognitionSequenceInfo.Recognition.IsCompleted)
                    {
                        recognitionDone = true;
                    }
                }
            }

            // Enabled when recognition is not done or the session holds no recognition data, and
            // detection does not rule recognition out. Example: one completed sequence plus
            // session recognition data gives false.
            return (!recognitionDone || _sessionManagementService.CurrentSession == null || _sessionManagementService.CurrentSession.Session == null || _sessionManagementService.CurrentSession
                .Session.Recognition == null) && !IsNoRecognitionSequenceAvailable;
        }

        public Command DeleteRecognitionCommand { get; private set; }
        private void DeleteRecognitionCommandExecute(object commandParameter)
        {
            _viewsController.ShowOverlay(OverlayType.RecognitionDeleteResults, this);
            SetUserAction(SessionEngineUserAction.DeleteRecognitionResult);
        }

        public Command ConfirmDeleteRecognitionCommand { get; private set; }
        /// <summary>
        /// Requires the session to hold recognition data. Clearing completion in both the session
        /// and the overview lets the recognition start command become enabled again.
        /// </summary>
        private void ConfirmDeleteRecognitionCommandExecute(object commandParameter)
        {
            _sessionManagementService.CurrentSession.Session.Recognition.IsCompleted = false;
            _recognitionOverviewInfo.IsTestCompleted = false;
            _sessionManagementService.SaveSession();
            _viewsController.HideOverlay();
            SetUserAction(SessionEngineUserAction.ConfirmDeleteRecognitionResult);
        }

        public Command ShowRecognitionHelpCommand { get; private set; }
        private void ShowRecognitionHelpCommandExecute(object commandParameter)
        {
            _viewsController.ShowOverlay(OverlayType.RecognitionHelp, this);
        }


        public Command StartDistinctionHiFreqCommand { get; private set; }
        /// <summary>
        /// Allowed when the session has no distinction data yet or the results service reports more
        /// hi-freq sequences, and detection has not ruled the hi-freq variant out.
        /// </summary>
        private bool StartDistinctionHiFreqCommandCanExecute(object arg)
        {
            return (_sessionManagementService.CurrentSession == null || _sessionManagementService.CurrentSession.Session == null || _sessionManagementService.CurrentSession.Session.Distinction == null || _testResultsService.AreMoreDistinctionSequencesAvailable(true)) &&
                  !IsNoDistinctionSequenceHiFreqAvailable;
        }
        private void StartDistinctionHiFreqCommandExecute(object commandParameter)
        {
            if (!StartDistinctionHiFreqCommandCanExecute(commandParameter))
                return;

            // Set before posting, because the overview stage reads it when handling
            // StartDistinction.
            _isHighFreqDistinction = true;

            EnsureInStages(SessionEngineStage.RecognitionDistinctionOverview);
            SetUserAction(SessionEngineUserAction.StartDistinction);
        }

        public Command StartDistinctionVowelCommand { get; private set; }
        /// <summary>
        /// Visibility is simply the vowel command's current CanExecute result.
        /// </summary>
        public bool IsStartDistinctionVowelCommandVisible
        {
            get { return StartDistinctionVowelCommandCanExecute(null); }
        }
        /// <summary>
        /// Vowel counterpart of the hi-freq check: false is passed to
        /// AreMoreDistinctionSequencesAvailable, and IsNoDistinctionSequenceVowelAvailable is used.
        /// </summary>
        private bool StartDistinctionVowelCommandCanExecute(object arg)
        {
            return (_sessionManagementService.CurrentSession == null || _sessionManagementService.CurrentSession.Session == null  || 
                _sessionManagementService.CurrentSession.Session.Distinction == null || _testResultsService.AreMoreDistinctionSequencesAvailable(false)) && !IsNoDistinctionSequenceVowelAvailable;
        }
        private void StartDistinctionVowelCommandExecute(object commandParameter)
        {
            if (!StartDistinctionVowelCommandCanExecute(commandParameter))
                return;

            _isHighFreqDistinction = false;

            EnsureInStages(SessionEngineStage.RecognitionDistinctionOverview);
            SetUserAction(SessionEngineUserAction.StartDistinction);
        }



        public Command DeleteDistinctionCommand { get; private set; }
        private void DeleteDistinctionCommandExecute(object commandParameter)
        {
            if (!DeleteDistinctionCommandCanExecute(commandParameter))
                return;

            _viewsController.ShowOverlay(OverlayType.DistinctionDeleteResults, this);
            SetUserAction(SessionEngineUserAction.DeleteDistinctionResult);
        }
        /// <summary>
        /// True only when the session holds distinction sequences and at least one of them is
        /// completed; missing data disables deletion.
        /// </summary>
        private bool DeleteDistinctionCommandCanExecute(object arg)
        {
            if (_sessionManagementService.CurrentSession == null || _sessionManagementService.CurrentSession.Session == null || _sessionManagementService.CurrentSession.Session.Distinction == null || _sessionManagementService.CurrentSession.Session.Distinction.Sequences == null)
                return false;

            var wasDistinctionDone = false;
            foreach (var distinctionSequence in _sessionManagementService.CurrentSession.Session.Distinction.Sequences)
            {
              if (distinctionSequence.IsCompleted)
              {
                wasDistinctionDone = true;  
              }  
            }

            return wasDistinctionDone;
        }

        public Command ConfirmDeleteDistinctionCommand { get; private set; }
        /// <summary>
        /// Resets every distinction sequence of both variants, clears the overview completion flag
        /// and saves before the DeleteDistinction stage receives the confirmation.
        /// </summary>
        private void ConfirmDeleteDistinctionCommandExecute(object commandParameter)
        {
            if (_sessionManagementService.CurrentSession != null && _sessionManagementService.CurrentSession.Session != null && _sessionManagementService.CurrentSession.Session.Distinction != null && _sessionManagementService.CurrentSession.Session.Distinction.Sequences != null)
            {
                foreach (IDistinctionSequence sequences in _sessionManagementService.CurrentSession.Session.Distinction.Sequences)
                {
                    sequences.IsCompleted = false;
                }
            }

            _distinctionOverviewInfo.IsTestCompleted = false;

            _sessionManagementService.SaveSession();
            _viewsController.HideOverlay();
            SetUserAction(SessionEngineUserAction.ConfirmDeleteDistinctionResult);
        }

        public Command ShowDistinctionHelpCommand { get; private set; }
        private void ShowDistinctionHelpCommandExecute(object commandParameter)
        {
            _viewsController.ShowOverlay(OverlayType.DistinctionHelp, this);
        }


        public Command ConfirmQuitSessionCommand { get; private set; }
        /// <summary>
        /// Analytics is told whether the session is saved before saving happens. The posted action
        /// then decides between a Successful and a Canceled finish in the quit stage.
        /// </summary>
        private void ConfirmQuitSessionCommandExecute(object commandParameter)
        {
            _analyticsSessionManager.TestSessionEnded(IsSaveSessionEnabled);

            if (IsSaveSessionEnabled)
            {
                _sessionManagementService.SaveSession();
                SetUserAction(SessionEngineUserAction.ConfirmQuitSessionAndSave);
            }
            else
            {
                SetUserAction(SessionEngineUserAction.ConfirmQuitSession);
            }
        }

        public Command ShowResultsViewCommand { get; private set; }
        /// <summary>
        /// The command parameter must be a boxed ViewType naming the test to preview; any other
        /// type makes the unboxing cast throw.
        /// </summary>
        private void ShowResultsPreviewCommandExecute(object commandParameter)
        {
            if (!ShowResultsPreviewCommandCanExecute(commandParameter))
                return;

            _viewsController.ShowTestResultsOverlay(OverlayType.TestResultsPreview, (ViewType)commandParameter);
        }
        /// <summary>
        /// Previews are unavailable during the detection overview and until the current result
        /// holds detection phoneme infos.
        /// </summary>
        private bool ShowResultsPreviewCommandCanExecute(object commandParameter)
        {
            if (CurrentStage == SessionEngineStage.DetectionOverview || _testResultsService.CurrentTestResult == null)
                return false;

            return _testResultsService.CurrentTestResult.DetectionPhonemeInfos != null;
        }


        public Command CloseHelpCommand { get; private set; }

        public Command CancelCommand { get; private set; }
        /// <summary>
        /// Cancels the pending WaitForUserAction of the current stage and closes any overlay.
        /// </summary>
        private void CancelCommandExecute(object commandParameter)
        {
            CancelWaitForUserAction();
            _viewsController.HideOverlay();
        }
        #endregion Commands

        /// <summary>
        /// Set to true whenever the quit stage is entered; the quit dialog may change it before
        /// ConfirmQuitSessionCommand reads it.
        /// </summary>
        public bool IsSaveSessionEnabled { get; set; }

        public IDetectionOverviewInfo DetectionOverviewInfo
        {
            get { return _detectionOverviewInfo; }
        }

        public IRecognitionOverviewInfo RecognitionOverviewInfo
        {
            get { return _recognitionOverviewInfo; }
        }

        public IDistinctionOverviewInfo DistinctionOverviewInfo
        {
            get { return _distinctionOverviewInfo; }
        }

        public ITestResultInfo CurrentTestResult { get; private set; }

        /// <summary>
        /// True only when both the hi-freq and the vowel distinction variants report no remaining
        /// sequences.
        /// </summary>
        public bool AreAllDistinctionSequencesFinished
        {
            get { return AreAllDistinctionSequencesHiFreqFinished && AreAllDistinctionSequencesVowelFinished; }
        }

        /// <summary>
        /// False outside the recognition/distinction overview or without session distinction data;
        /// otherwise true when the results service reports no more hi-freq sequences.
        /// </summary>
        public bool AreAllDistinctionSequencesHiFreqFinished
        {
            get { return CurrentStage == SessionEngineStage.RecognitionDistinctionOverview && _sessionManagementService.CurrentSession != null && _sessionManagementService.CurrentSession.Session != null && _sessionManagementService.CurrentSession.Session.Distinction != null && !_testResultsService.AreMoreDistinctionSequencesAvailable(true); }
        }

        public bool AreAllDistinctionSequencesVowelFinished
        {
            get { return CurrentStage == SessionEngineStage.RecognitionDistinctionOverview && _sessionManagementService.CurrentSession != null && _sessionManagementService.CurrentSession.Session != null && _sessionManagementService.CurrentSession.Session.Distinction != null && !_testResultsService.AreMoreDistinctionSequencesAvailable(false); }
        }

        /// <summary>
        /// Reflects only the hi-freq variant; the vowel variant is not considered.
        /// </summary>
        public bool IsNoDistinctionSequenceAvailable
        {
            get { return IsNoDistinctionSequenceHiFreqAvailable; }
        }

        /// <summary>
        /// Stays false until detection data exists and every phoneme info has audibility data and
        /// is accepted. It then becomes true if S or Sch is accepted but inaudible. Example: all
        /// accepted, S audible, Sch inaudible gives true; an empty info list gives false.
        /// </summary>
        public bool IsNoDistinctionSequenceHiFreqAvailable
        {
            get
            {
                if (CurrentStage == SessionEngineStage.DetectionOverview || CurrentTestResult == null || CurrentTestResult.DetectionPhonemeInfos == null)
                    return false;

                var phonemeInfos = CurrentTestResult.DetectionPhonemeInfos;

                var hiFreqAvailable = true;
                if (phonemeInfos != null)
                {
                    foreach (var phonemeInfo in phonemeInfos)
                    {
                        if (phonemeInfo.Phoneme == null || phonemeInfo.Phoneme.PhonemeAudibility == null)
                            return false;
             
                        if (!phonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
                            return false;
                            
                        // hard coded for hi frequencied phonemes 
                        if ((phonemeInfo.Phoneme.PhonemeType == PhonemeType.Sch || phonemeInfo.Phoneme.PhonemeType == PhonemeType.S))
                        {
                            if (phonemeInfo.Phoneme.PhonemeAudibility.IsAccepted && !phonemeInfo.Phoneme.PhonemeAudibility.IsAudible)
                                hiFreqAvailable = false;
                        }
                    }
                }

                return !hiFreqAvailable;
            }
        }

        /// <summary>
        /// Same rule as the hi-freq check, for UE and O: with every phoneme accepted, an inaudible
        /// UE or O means no vowel sequence is available.
        /// </summary>
        public bool IsNoDistinctionSequenceVowelAvailable
        {
            get
            {
                if (CurrentStage == SessionEngineStage.DetectionOverview || CurrentTestResult == null || CurrentTestResult.DetectionPhonemeInfos == null)
                    return false;

                var phonemeInfos = CurrentTestResult.DetectionPhonemeInfos;

                var vowelAvailable = true;
                if (phonemeInfos != null)
                {
                    foreach (var phonemeInfo in phonemeInfos)
                    {
                        if (phonemeInfo.Phoneme == null || phonemeInfo.Phoneme.PhonemeAudibility == null)
                            return false;

                        if (!phonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
                            return false;

                        // hard coded for vowels
                        if (phonemeInfo.Phoneme.PhonemeType == PhonemeType.UE || phonemeInfo.Phoneme.PhonemeType == PhonemeType.O)
                        {
                            if (phonemeInfo.Phoneme.PhonemeAudibility.IsAccepted && !phonemeInfo.Phoneme.PhonemeAudibility.IsAudible)
                                vowelAvailable = false;
                        }
                    }
                }

                return !vowelAvailable;
            }
        }

        /// <summary>
        /// False until every phoneme info has audibility data and is accepted. It then becomes true
        /// when no phoneme that is not fixed-level is audible. Example: two such phonemes accepted
        /// but inaudible, plus an audible fixed-level one, gives true. An empty info list also
        /// gives true.
        /// </summary>
        public bool IsNoRecognitionSequenceAvailable
        {
            get
            {
                if (CurrentStage == SessionEngineStage.DetectionOverview || CurrentTestResult == null || CurrentTestResult.DetectionPhonemeInfos == null)
                    return false;

                var phonemeInfos = CurrentTestResult.DetectionPhonemeInfos;

                var isSomePhonemeAudible = false;
                if (phonemeInfos != null)
                {
                    foreach (var phonemeInfo in phonemeInfos)
                    {
                        if (phonemeInfo.Phoneme == null || phonemeInfo.Phoneme.PhonemeAudibility == null)
                            return false;

                        if (!phonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
                            return false;

                        if (!phonemeInfo.Phoneme.IsFixedLevel && phonemeInfo.Phoneme.PhonemeAudibility.IsAccepted && phonemeInfo.Phoneme.PhonemeAudibility.IsAudible)
                        {
                            isSomePhonemeAudible = true;
                        }
                    }
                }

                return !isSomePhonemeAudible;
            }
        }

        /// <summary>
        /// Working copy of the session's test-condition settings. It is reloaded when a shutdown is
        /// requested from an overview stage and written back in the quit stage.
        /// </summary>
        public string SessionNotes { get; set; }
        

        public bool IsDetectionTestExecuted
        {
            get
            {
                return _isDetectionTestExecuted;
            }
        }

        #region Implementation of IShutdownSupportedWorkflow

        /// <summary>
        /// Posts Shutdown. Either overview stage turns it into the quit confirmation; the delete
        /// and quit stages treat it like a cancel and return to the previous stage.
        /// </summary>
        public void TryShutdownWorkflow()
        {
            SetUserAction(SessionEngineUserAction.Shutdown);
        }
        #endregion
    }
}
