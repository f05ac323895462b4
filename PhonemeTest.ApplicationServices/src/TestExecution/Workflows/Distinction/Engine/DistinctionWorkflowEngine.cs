/*
 * Drives the distinction test as a stage machine: the base engine calls ProcessCurrentStage
 * repeatedly, and each stage handler either moves to another stage or ends the workflow. The
 * public methods called from the wizard check the current stage and then post a user action that
 * the waiting handler consumes. A run loads or creates the session's distinction, then, for each
 * sequence handed out by the test results service, builds training or test items, plays them
 * through the sequence controller and marks the matching session sequence as completed or not.
 * Handlers share _selectedSequenceInfo, the mode flags and the analytics scope, and
 * DoFinishWorkflow removes both event subscriptions before returning the final result.
 */
using Norlebex.PhonemeTest.ApplicationServices.Common;
using System;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.General.Analytics;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine
{
    /// <summary>
    /// Engine of the distinction workflow containing all the processing.
    /// </summary>
    public abstract class DistinctionWorkflowEngine : WorkflowEngineBase<ShutdownSupportedWorkflowResult, DistinctionEngineStage, DistinctionUserAction>, IDistinctionWorkflowEngine, IShutdownSupportedWorkflow
    {
        /// <summary>
        /// NOTE: Services providing a workflow are not released.
        /// </summary>
        private readonly IDistinctionFactory _distinctionFactory;
        private readonly IDistinctionSequenceControllerService _sequenceController;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly ITestControllerManagement _testController;
        private readonly ISessionTemplateConfigurationSelectionService _sessionTemplateConfigurationSelectionService;
        private readonly ITestResultsService _testResultsService;
        private readonly IApplicationExitService _applicationExitService;
        private readonly IAnalyticsSessionManager _analyticsSessionManager;
        /// <summary>
        /// Read once from global settings and passed as the feedback flag when training items play;
        /// every test playback passes false for feedback.
        /// </summary>
        private readonly bool _showFeedbackInTrainingMode;
        /// <summary>
        /// Kept in a field so DoFinishWorkflow can unsubscribe the very same delegate; a new lambda
        /// there would not match, and the subscription would remain.
        /// </summary>
        private readonly EventHandler _sequenceStoppedHandler;

        /// <summary>
        /// Info for the sequence being trained or tested; replaced in SequencesReady and read by
        /// the stage handlers, SequenceInfo and UpdateSelectedSequence.
        /// </summary>
        private IDistinctionSequenceInfo _selectedSequenceInfo;
        private IDistinction _distinction;
        /// <summary>
        /// Decides in SequencesReady whether the next sequence is built for training or for test;
        /// seeded from StartInTrainingMode and cleared once training ends or a test starts.
        /// </summary>
        private bool _startNextInTrainingMode;
        /// <summary>
        /// Turned on when a test sequence is finished, so every later TestReady starts playback at
        /// once instead of waiting for StartTest.
        /// </summary>
        private bool _isFollowUpSequencesWithoutInterruption;

        /// <summary>
        /// Used for analytics.
        /// </summary>
        private ITimedEventScope _timedEventScope;

        protected DistinctionWorkflowEngine(
            IDistinctionFactory distinctionFactory,
            ISessionManagementService sessionManagementService,
            IDistinctionSequenceControllerService sequenceController,
            [LogServiceName] ILogService logService,
            IWorkflowWithBackgroundTaskContext engineContext,
            ITestControllerManagement testController,
            DistinctionEngineStage initialStage,
            ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService,
            IGlobalSettings globalSettings,
            ITestResultsService testResultsService,
            IApplicationExitService applicationExitService,
            IAnalyticsSessionManager analyticsSessionManager)
            : base(logService, engineContext, initialStage)
        {
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _distinctionFactory = Guard.ArgumentNotNull(distinctionFactory, "distinctionFactory");
            _sequenceController = Guard.ArgumentNotNull(sequenceController, "sequenceController");
            _testController = Guard.ArgumentNotNull(testController, "testController");
            _sessionTemplateConfigurationSelectionService = Guard.ArgumentNotNull(sessionTemplateConfigurationSelectionService, "sessionTemplateConfigurationSelectionService");
            _testResultsService = Guard.ArgumentNotNull(testResultsService, "testResultsService");
            _applicationExitService = Guard.ArgumentNotNull(applicationExitService, "applicationExitService");
            Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _analyticsSessionManager = Guard.ArgumentNotNull(analyticsSessionManager, "analyticsSessionManager");
            _timedEventScope = null;

            _showFeedbackInTrainingMode = globalSettings.ShowFeedbackInTrainingMode;

            // Re-raises the controller's SequenceStopped as this engine's own event, with the
            // engine as sender.
            _sequenceStoppedHandler = (s, e) => SequenceStopped.Notify(this, EventArgs.Empty);
            sequenceController.SequenceStopped += _sequenceStoppedHandler;
            _isFollowUpSequencesWithoutInterruption = false;

            // Removed only in DoFinishWorkflow, so an application close that starts during the run
            // can cancel it.
            applicationExitService.StartingCloseApplicationWorkflow += OnApplicationExitServiceStartingCloseApplicationWorkflow;
        }

        #region IDistinctionWorkflow

        /// <summary>
        /// Readable only in the listed stages; TrainingCompleted, TestCompleted and NextSequence
        /// are excluded even though _distinction is already set by then.
        /// </summary>
        public IDistinction Distinction
        {
            get
            {
                EnsureInStages(
                    DistinctionEngineStage.SequencesReady,
                    DistinctionEngineStage.TrainingReady,
                    DistinctionEngineStage.TrainingRunning,
                    DistinctionEngineStage.TestReady,
                    DistinctionEngineStage.TestRunning);

                return _distinction;
            }
        }

        public IDistinctionSequenceInfo SequenceInfo
        {
            get { return _selectedSequenceInfo; }
        }

        /// <summary>
        /// Allowed only in NextSequence, where the engine goes back to SequencesReady to pick the
        /// next sequence.
        /// </summary>
        public void Continue()
        {
            EnsureInStages(DistinctionEngineStage.NextSequence);
            SetUserAction(DistinctionUserAction.Continue);
        }

        /// <summary>
        /// The posted Cancel ends the workflow as Canceled from the ready stages, TrainingRunning,
        /// TrainingCompleted and NextSequence. It moves a running test into TestAborting, and it
        /// ends as Successful in TestCompleted.
        /// </summary>
        public void Cancel()
        {
            EnsureInStages(
                DistinctionEngineStage.SequencesReady,
                DistinctionEngineStage.TrainingReady,
                DistinctionEngineStage.TrainingRunning,
                DistinctionEngineStage.TrainingCompleted,
                DistinctionEngineStage.TestReady,
                DistinctionEngineStage.TestRunning,
                DistinctionEngineStage.TestCompleted,
                DistinctionEngineStage.NextSequence);

            SetUserAction(DistinctionUserAction.Cancel);
        }

        /// <summary>
        /// Finish is handled only in TestAborting, where it confirms the abort and ends the
        /// workflow as Canceled.
        /// </summary>
        public void Finish()
        {
            EnsureInStages(
                DistinctionEngineStage.SequencesReady,
                DistinctionEngineStage.TestRunning,
                DistinctionEngineStage.TestAborting);

            SetUserAction(DistinctionUserAction.Finish);
        }

        /// <summary>
        /// The mode flag is set only when the stage check passes and before the action is posted,
        /// so it is already updated when the engine handles StartTraining.
        /// </summary>
        public void StartTraining()
        {
            if (EnsureInStages(
                 DistinctionEngineStage.SequencesReady,
                 DistinctionEngineStage.TrainingReady,
                 DistinctionEngineStage.TrainingCompleted))
            {
                IsInTrainingMode = true;
                SetUserAction(DistinctionUserAction.StartTraining);
            }
        }

        /// <summary>
        /// Clears IsInTrainingMode; from TrainingCompleted or TestReady the engine then starts test
        /// playback with feedback off.
        /// </summary>
        public void StartTest()
        {
            if (EnsureInStages(
                DistinctionEngineStage.SequencesReady,
                DistinctionEngineStage.TrainingCompleted,
                DistinctionEngineStage.TestReady))
            {
                IsInTrainingMode = false;
                SetUserAction(DistinctionUserAction.StartTest);
            }
        }

        /// <summary>
        /// During training this moves to TrainingCompleted; during a test it marks the sequence
        /// completed and returns to SequencesReady for the next one.
        /// </summary>
        public void FinishSequence()
        {
            EnsureInStages(
                DistinctionEngineStage.TrainingRunning,
                DistinctionEngineStage.TestRunning);
            SetUserAction(DistinctionUserAction.FinishSequence);
        }

        /// <summary>
        /// Posts StartTest while training runs; ProcessTrainingRunning treats it like
        /// FinishSequence and moves to TrainingCompleted, not directly to TestReady.
        /// </summary>
        public void SwitchToTestReady()
        {
            if (EnsureInStages(DistinctionEngineStage.TrainingRunning))
            {
                SetUserAction(DistinctionUserAction.StartTest);
            }
        }

        /// <summary>
        /// Speed changes are part of the interface but not supported by this engine, so this method
        /// and DecreaseSpeed fail on every call.
        /// </summary>
        public void IncreaseSpeed()
        {
            throw new NotSupportedException();
        }

        public void DecreaseSpeed()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IDistinctionSequenceController

        public event EventHandler SequenceStopped;

        #endregion

        #region IDistinctionWorkflowEngine

        /// <summary>
        /// Read only in InitializingSequences to seed _startNextInTrainingMode, so a change after
        /// that stage does not affect the run.
        /// </summary>
        public bool StartInTrainingMode { get; set; }

        /// <summary>
        /// Defines if the workflow contains HF or LF sequences only.
        /// </summary>
        public bool IsHighFreqSequence { get; set; }

        /// <summary>
        /// Changed only by StartTraining and StartTest, and only when their stage check succeeds.
        /// </summary>
        public bool IsInTrainingMode { get; private set; }

        #endregion

        #region IShutdownSupportedWorkflow

        /// <summary>
        /// Posts Shutdown only in stages whose handlers accept it, and does nothing in any other
        /// stage. In TestRunning a shutdown pauses into TestAborting like Cancel, and the workflow
        /// does not end until Cancel or Finish follows.
        /// </summary>
        public void TryShutdownWorkflow()
        {
            if (CurrentStage == DistinctionEngineStage.SequencesReady
                || CurrentStage == DistinctionEngineStage.TrainingReady
                || CurrentStage == DistinctionEngineStage.TrainingRunning
                || CurrentStage == DistinctionEngineStage.TestReady
                || CurrentStage == DistinctionEngineStage.TestRunning)
            {
                SetUserAction(DistinctionUserAction.Shutdown);
            }
        }

        #endregion

        /// <summary>
        /// Called by the base engine for each step. Each handler returns the result of MoveToStage,
        /// DoFinishWorkflow or a Throw helper, and an unknown stage goes to ThrowInvalidStage.
        /// </summary>
        protected override ProcessResult ProcessCurrentStage()
        {
            switch (CurrentStage)
            {
                case DistinctionEngineStage.InitializingSequences:
                    return ProcessInitializingSequences();

                case DistinctionEngineStage.SequencesReady:
                    return ProcessSequencesReady();

                case DistinctionEngineStage.TrainingReady:
                    return ProcessTrainingReady();

                case DistinctionEngineStage.TrainingRunning:
                    return ProcessTrainingRunning();

                case DistinctionEngineStage.TrainingCompleted:
                    return ProcessTrainingCompleted();

                case DistinctionEngineStage.TestReady:
                    return ProcessTestReady();

                case DistinctionEngineStage.TestRunning:
                    return ProcessTestRunning();

                case DistinctionEngineStage.TestAborting:
                    return ProcessTestAborting();

                case DistinctionEngineStage.TestCompleted:
                    return ProcessTestCompleted();

                case DistinctionEngineStage.NextSequence:
                    return ProcessNextSequence();

                case DistinctionEngineStage.Completed:
                    return ProcessCompleted();

                default:
                    return ThrowInvalidStage(CurrentStage);
            }
        }

        /// <summary>
        /// Requires a current session with a session object and throws otherwise. A distinction
        /// already stored in the session is reused; otherwise one is built from the detection, the
        /// phonemes chosen for distinction and the current template's distinction configuration.
        /// </summary>
        private ProcessResult ProcessInitializingSequences()
        {
            ISessionEnvelope sessionEnvelope = _sessionManagementService.CurrentSession;
            
            if (sessionEnvelope == null || sessionEnvelope.Session == null)
            {
                throw new InvalidOperationException("A session must exist");
            }

            if (sessionEnvelope.Session.Distinction != null)
            {
                _distinction = sessionEnvelope.Session.Distinction;
                _startNextInTrainingMode = StartInTrainingMode;
                return MoveToStage(DistinctionEngineStage.SequencesReady);
            }

            ISession session = sessionEnvelope.Session;
            IDistinction distinction = _distinctionFactory.Initialize(
                                            session.Detection, 
                                            _testResultsService.CurrentTestResult.PhonemesToBeTestedInDistinction,
                                            _sessionTemplateConfigurationSelectionService.Configurations.Current.Distinction);

            // _distinction is read back from the session after the set, so the engine holds
            // whatever instance the session keeps.
            session.SetDistinction(distinction);
            _distinction = session.Distinction;
            _startNextInTrainingMode = StartInTrainingMode;
            return MoveToStage(DistinctionEngineStage.SequencesReady);
        }

        /// <summary>
        /// Entered at start and after each finished test sequence. A null sequence means none are
        /// left and sends the engine to TestCompleted.
        /// </summary>
        private ProcessResult ProcessSequencesReady()
        {
            _testController.SetContentNoTestRunning();

            IDistinctionSequence sequence = _testResultsService.GetNextDistinctionSequence(IsHighFreqSequence);

            //is distinction completed
            if (sequence == null)
            {
                return MoveToStage(DistinctionEngineStage.TestCompleted);
            }

            ISession session = _sessionManagementService.CurrentSession.Session;
            // NumberOfTestItems counts the items that will actually play: with 12 training items
            // it is 12 in training mode, while in test mode it is the count of test items.
            if (_startNextInTrainingMode)
            {
                _selectedSequenceInfo = new DistinctionSequenceInfo(_distinctionFactory.InitializeTrainingSequence(session.Distinction, sequence.CarrierPhoneme, sequence.TestPhoneme));
                _selectedSequenceInfo.NumberOfTestItems = _selectedSequenceInfo.TrainingItems.Count();
                return MoveToStage(DistinctionEngineStage.TrainingReady);
            }

            _selectedSequenceInfo = new DistinctionSequenceInfo(_distinctionFactory.InitializeTestSequence(session.Distinction, sequence.CarrierPhoneme, sequence.TestPhoneme));
            _selectedSequenceInfo.NumberOfTestItems = _selectedSequenceInfo.TestItems.Count();
            return MoveToStage(DistinctionEngineStage.TestReady);
        }

        /// <summary>
        /// Cancel first records the selected sequence as not completed in the session and then ends
        /// as Canceled; Shutdown ends without touching the session.
        /// </summary>
        private ProcessResult ProcessTrainingReady()
        {
            _testController.SetContentNoTestRunning();

            DistinctionUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                case DistinctionUserAction.StartTraining:
                    return MoveToStage(DistinctionEngineStage.TrainingRunning);

                case DistinctionUserAction.Cancel:
                    UpdateSelectedSequence(false);
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);

                case DistinctionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
            }

            return ThrowInvalidUserAction(userAction);
        }

        private ProcessResult ProcessTrainingRunning()
        {
            _testController.SetContentNoTestRunning();

            // Playback starts on every entry, so choosing StartTraining again from
            // TrainingCompleted replays the training items.
            _sequenceController.StartSequence(_selectedSequenceInfo.TrainingItems, _showFeedbackInTrainingMode, true);

            DistinctionUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                // Both actions stop playback and clear the training flag before TrainingCompleted
                // waits for the next choice.
                case DistinctionUserAction.StartTest:
                case DistinctionUserAction.FinishSequence:
                    SetAllOnHold();
                    _startNextInTrainingMode = false;
                    return MoveToStage(DistinctionEngineStage.TrainingCompleted);

                case DistinctionUserAction.Cancel:
                    SetAllOnHold();
                    UpdateSelectedSequence(false);
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);

                case DistinctionUserAction.Shutdown:
                    SetAllOnHold();
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
            }

            return ThrowInvalidUserAction(userAction);
        }

        private ProcessResult ProcessTrainingCompleted()
        {
            SetAllOnHold();
            _startNextInTrainingMode = false;

            DistinctionUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                // A test started from here uses the TestItems of the same selected sequence info,
                // without going back to SequencesReady.
                case DistinctionUserAction.StartTraining:
                    return MoveToStage(DistinctionEngineStage.TrainingRunning);

                case DistinctionUserAction.StartTest:
                    _startNextInTrainingMode = false;
                    _testController.SetContentTestRunning();
                    _sequenceController.StartSequence(_selectedSequenceInfo.TestItems, false, true);
                    return MoveToStage(DistinctionEngineStage.TestRunning);

                case DistinctionUserAction.Cancel:
                    SetAllOnHold();
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);

                case DistinctionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
            }

            return ThrowInvalidUserAction(userAction);
        }

        private ProcessResult ProcessTestReady()
        {
            _testController.SetContentNoTestRunning();

            // After the first finished test sequence this path is taken: playback starts at once
            // with the third StartSequence argument false, and no StartTest is awaited.
            if (_isFollowUpSequencesWithoutInterruption)
            {
                _testController.SetContentTestRunning();
                _sequenceController.StartSequence(_selectedSequenceInfo.TestItems, false, false);
                return MoveToStage(DistinctionEngineStage.TestRunning);
            }

            DistinctionUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                case DistinctionUserAction.StartTest:
                    _startNextInTrainingMode = false;
                    _testController.SetContentTestRunning();
                    _sequenceController.StartSequence(_selectedSequenceInfo.TestItems, false, true);
                    return MoveToStage(DistinctionEngineStage.TestRunning);
                
                case DistinctionUserAction.Cancel:
                    UpdateSelectedSequence(false);
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);

                case DistinctionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
            }

            return ThrowInvalidUserAction(userAction);
        }

        private ProcessResult ProcessTestRunning()
        {
            // The scope is created on the first entry only. Later sequences and resumes from
            // TestAborting keep it, so it times the whole test across all sequences.
            if (_timedEventScope == null)
            {
                // The label follows IsHighFreqSequence, so a high-frequency run is reported as
                // High_Test and any other run as Low_Test.
                _timedEventScope = _analyticsSessionManager.TestStarted("Distinction_Timing", IsHighFreqSequence ? "High_Test" : "Low_Test", false);
            }

            DistinctionUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                // Both actions only pause playback; the engine then waits in TestAborting for
                // Cancel to resume or Finish to end.
                case DistinctionUserAction.Cancel:
                case DistinctionUserAction.Shutdown:
                    _sequenceController.PauseSequence();
                    return MoveToStage(DistinctionEngineStage.TestAborting);

                // Marks the sequence completed and updates its results, then turns on
                // uninterrupted follow-up so the next sequence runs straight from TestReady.
                case DistinctionUserAction.FinishSequence:
                    UpdateSelectedSequence(true);
                    _isFollowUpSequencesWithoutInterruption = true;
                    _startNextInTrainingMode = false;
                    return MoveToStage(DistinctionEngineStage.SequencesReady);
            }

            return ThrowInvalidUserAction(userAction);
        }

        /// <summary>
        /// Shutdown is not handled here, and TryShutdownWorkflow does not post it in this stage.
        /// </summary>
        private ProcessResult ProcessTestAborting()
        {
            DistinctionUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                case DistinctionUserAction.Cancel:
                    _sequenceController.ResumeSequence();
                    return MoveToStage(DistinctionEngineStage.TestRunning);

                case DistinctionUserAction.Finish:
                    SetAllOnHold();
                    UpdateSelectedSequence(false);
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
            }

            return ThrowInvalidUserAction(userAction);
        }

        private ProcessResult ProcessTestCompleted()
        {
            SetAllOnHold();

            // Complete is called only here; DoFinishWorkflow disposes an open scope without
            // completing it, so Complete happens only on runs that reach TestCompleted.
            if (_timedEventScope != null)
            {
                _timedEventScope.Complete();
                _timedEventScope.Dispose();
                _timedEventScope = null;
            }

            DistinctionUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                // In TestCompleted, Cancel closes the workflow with Successful rather than
                // Canceled, because all sequences have already been done.
                case DistinctionUserAction.Cancel:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Successful);

                case DistinctionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
            }

            return ThrowInvalidUserAction(userAction);
        }

        /// <summary>
        /// Waits for Continue to pick the next sequence, or for Cancel or Shutdown to end the
        /// workflow.
        /// </summary>
        private ProcessResult ProcessNextSequence()
        {
            SetAllOnHold();

            DistinctionUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                case DistinctionUserAction.Continue:
                    return MoveToStage(DistinctionEngineStage.SequencesReady);

                case DistinctionUserAction.Cancel:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);

                case DistinctionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
            }

            return ThrowInvalidUserAction(userAction);
        }

        private ProcessResult ProcessCompleted()
        {
            return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Successful);
        }

        /// <summary>
        /// Does nothing without a selected sequence. Session sequences match when both test and
        /// carrier phoneme are equal, and the loop does not stop at the first match, so each match
        /// is marked and UpdateTestResults runs once per match when isCompleted is true.
        /// </summary>
        private void UpdateSelectedSequence(bool isCompleted)
        {
            IDistinctionSequenceInfo selectedSequenceInfo = _selectedSequenceInfo;

            if (selectedSequenceInfo == null)
            {
                return;
            }

            ISessionEnvelope envelope = _sessionManagementService.CurrentSession;

            foreach (var sequence in envelope.Session.Distinction.Sequences)
            {
                // Only the sequence matching both phonemes is marked, and its results are updated
                // when isCompleted is true.
                if (sequence.TestPhoneme == selectedSequenceInfo.TestPhoneme &&
                    sequence.CarrierPhoneme == selectedSequenceInfo.CarrierPhoneme)
                {
                    sequence.IsCompleted = isCompleted;

                    if (isCompleted)
                    {
                        //descision is done in distinction analyzer
                        selectedSequenceInfo.UpdateTestResults();
                    }
                }
            }
        }

        /// <summary>
        /// Stops playback and sets the screen to its not-running content before the engine waits or
        /// finishes.
        /// </summary>
        private void SetAllOnHold()
        {
            _sequenceController.StopPlayingSequence();
            _testController.SetContentNoTestRunning();
        }

        #region Application exit service handling 

        /// <summary>
        /// Handles starting of the close app workflow.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnApplicationExitServiceStartingCloseApplicationWorkflow(object sender, EventArgs e)
        {
            // Cancels only in stages where Cancel is both allowed and handled; a running test is
            // paused into TestAborting rather than ended.
            if (CurrentStage == DistinctionEngineStage.TrainingRunning
                || CurrentStage == DistinctionEngineStage.TestRunning
                || CurrentStage == DistinctionEngineStage.TrainingReady
                || CurrentStage == DistinctionEngineStage.TestReady)
            {
                Cancel();
            }
        }

        #endregion

        /// <summary>
        /// Every finishing stage returns through here, so both subscriptions made in the
        /// constructor are removed and an open analytics scope is disposed before the base
        /// FinishWorkflow produces the result.
        /// </summary>
        private ProcessResult DoFinishWorkflow(ShutdownSupportedWorkflowResult result)
        {
            _sequenceController.SequenceStopped -= _sequenceStoppedHandler;
            _applicationExitService.StartingCloseApplicationWorkflow -= OnApplicationExitServiceStartingCloseApplicationWorkflow;

            if (_timedEventScope != null)
            {
                _timedEventScope.Dispose();
                _timedEventScope = null;
            }

            return FinishWorkflow(result);
        }
    }
}
