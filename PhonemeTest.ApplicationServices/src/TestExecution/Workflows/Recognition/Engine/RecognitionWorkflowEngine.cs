/*
 * Runs a recognition test as a stage machine. ProcessCurrentStage dispatches on CurrentStage to
 * one method per RecognitionEngineStage, and each returns either the next stage through
 * MoveToStage or the end of the run through DoFinishWorkflow. The public commands check the
 * current stage with EnsureInStages and post a RecognitionUserAction through SetUserAction. The
 * stage method waiting in WaitForUserAction then switches on that action. Initialization builds
 * the recognition from the current session's detection and stores it on the session, and later
 * stages read it back from there to assign sequences, drive playback through the sequence
 * controller and mark completion. A timed analytics scope spans the test run, and the event
 * subscriptions made in the constructor are removed again in DoFinishWorkflow.
 */
using Norlebex.PhonemeTest.ApplicationServices.Common;
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine
{
    /// <summary>
    /// Abstract, so a subclass supplies every constructor argument, including the stage the machine
    /// starts in.
    /// </summary>
    public abstract class RecognitionWorkflowEngine
        : WorkflowEngineBase<ShutdownSupportedWorkflowResult, RecognitionEngineStage, RecognitionUserAction>,
        IRecognitionWorkflowEngine, IShutdownSupportedWorkflow
    {
        private readonly IRecognitionFactory _recognitionFactory;
        private readonly IRecognitionSequenceControllerService _sequenceController;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly ITestControllerManagement _testController;
        private readonly ISessionTemplateConfigurationSelectionService _sessionTemplateConfigurationSelectionService;
        private readonly IApplicationExitService _applicationExitService;
        private readonly IAnalyticsSessionManager _analyticsSessionManager;
        /// <summary>
        /// Read once from the global settings in the constructor, so a later change to that setting
        /// does not affect a running engine.
        /// </summary>
        private readonly bool _showFeedbackInTrainingMode;
        /// <summary>
        /// Kept in a field so that DoFinishWorkflow can unsubscribe this exact delegate instance; a
        /// new lambda there would not match it and would leave the subscription in place.
        /// </summary>
        private readonly EventHandler _sequenceStoppedHandler;

        /// <summary>
        /// Null until InitializeRecognition runs. SetAllOnHold dereferences it, so stages that call
        /// SetAllOnHold must only run after initialization has succeeded.
        /// </summary>
        private IRecognitionSequenceInfo _sequenceInfo;
        private IRecognition _recognition;
        /// <summary>
        /// Created each time TestRunning is processed, completed and disposed in TestCompleted, and
        /// disposed without completion on re-entry to TestRunning or in DoFinishWorkflow.
        /// </summary>
        private Norlebex.General.Analytics.ITimedEventScope _timedEventScope;

        protected RecognitionWorkflowEngine(
            IRecognitionFactory recognitionFactory,
            ISessionManagementService sessionManagementService,
            IRecognitionSequenceControllerService sequenceController,
            [LogServiceName] ILogService logService,
            IWorkflowWithBackgroundTaskContext engineContext,
            ITestControllerManagement testController,
            RecognitionEngineStage initialStage,
            ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService,
            IGlobalSettings globalSettings,
            IApplicationExitService applicationExitService,
            IAnalyticsSessionManager analyticsSessionManager)
            : base(logService, engineContext, initialStage)
        {
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _recognitionFactory = Guard.ArgumentNotNull(recognitionFactory, "recognitionFactory");
            _sequenceController = Guard.ArgumentNotNull(sequenceController, "sequenceController");
            _testController = Guard.ArgumentNotNull(testController, "testController");
            _sessionTemplateConfigurationSelectionService = Guard.ArgumentNotNull(sessionTemplateConfigurationSelectionService, "sessionTemplateConfigurationSelectionService");
            _applicationExitService = Guard.ArgumentNotNull(applicationExitService, "applicationExitService");
            // Only checked here; its single value is copied into _showFeedbackInTrainingMode
            // below, and the settings object itself is not kept.
            Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _analyticsSessionManager = Guard.ArgumentNotNull(analyticsSessionManager, "analyticsSessionManager");

            _timedEventScope = null;

            _showFeedbackInTrainingMode = globalSettings.ShowFeedbackInTrainingMode;

            // Forwards the controller's SequenceStopped to this engine's own SequenceStopped
            // event, with the engine as sender and empty event args.
            _sequenceStoppedHandler = (s, e) => SequenceStopped.Notify(this, EventArgs.Empty);
            _sequenceController.SequenceStopped += _sequenceStoppedHandler;
            applicationExitService.StartingCloseApplicationWorkflow += OnApplicationExitServiceStartingCloseApplicationWorkflow;
        }

        /// <summary>
        /// Guarded by EnsureInStages. The allowed list leaves out InitializingSequences,
        /// TestAborting and Completed; before initialization the field is still null.
        /// </summary>
        public IRecognition Recognition
        {
            get
            {
                EnsureInStages(
                    RecognitionEngineStage.SequencesReady,
                    RecognitionEngineStage.TrainingReady,
                    RecognitionEngineStage.TrainingRunning,
                    RecognitionEngineStage.TrainingCompleted,
                    RecognitionEngineStage.TestReady,
                    RecognitionEngineStage.TestRunning,
                    RecognitionEngineStage.TestCompleted);
                return _recognition;
            }
        }

        /// <summary>
        /// Unlike Recognition, this property has no stage check, so it returns null before
        /// InitializeRecognition has run.
        /// </summary>
        public IRecognitionSequenceInfo SequenceInfo
        {
            get { return _sequenceInfo; }
        }

        /// <summary>
        /// Allowed in TestAborting as well. Posting Cancel in that stage takes ProcessTestAborting
        /// back to TestRunning, so there it resumes the test instead of ending it.
        /// </summary>
        public void Cancel()
        {
            EnsureInStages(
                RecognitionEngineStage.SequencesReady,
                RecognitionEngineStage.TrainingReady,
                RecognitionEngineStage.TrainingRunning,
                RecognitionEngineStage.TrainingCompleted,
                RecognitionEngineStage.TestReady,
                RecognitionEngineStage.TestRunning,
                RecognitionEngineStage.TestAborting,
                RecognitionEngineStage.TestCompleted);
            SetUserAction(RecognitionUserAction.Cancel);
        }

        /// <summary>
        /// In TestRunning, Finish completes the test normally. In TestAborting it confirms the
        /// abort, and the run ends as Canceled.
        /// </summary>
        public void Finish()
        {
            EnsureInStages(
                RecognitionEngineStage.SequencesReady,
                RecognitionEngineStage.TestRunning,
                RecognitionEngineStage.TestAborting);
            SetUserAction(RecognitionUserAction.Finish);
        }

        /// <summary>
        /// IsInTrainingMode is set before the action is posted, and only when the stage check
        /// passes.
        /// </summary>
        public void StartTraining()
        {
            if (EnsureInStages(
                RecognitionEngineStage.SequencesReady,
                RecognitionEngineStage.TrainingReady,
                RecognitionEngineStage.TrainingCompleted))
            {
                IsInTrainingMode = true;
                SetUserAction(RecognitionUserAction.StartTraining);
            }
        }

        /// <summary>
        /// Same pattern as StartTraining, but it clears IsInTrainingMode before posting StartTest.
        /// </summary>
        public void StartTest()
        {
            if (EnsureInStages(
                RecognitionEngineStage.SequencesReady,
                RecognitionEngineStage.TrainingCompleted,
                RecognitionEngineStage.TestReady))
            {
                IsInTrainingMode = false;
                SetUserAction(RecognitionUserAction.StartTest);
            }
        }

        /// <summary>
        /// In TrainingRunning this leads to TrainingCompleted. In TestRunning it marks the
        /// recognition completed and passes true as the second flag to UpdateSelectedSequence.
        /// </summary>
        public void FinishSequence()
        {
            EnsureInStages(
                RecognitionEngineStage.TrainingRunning,
                RecognitionEngineStage.TestRunning);
            SetUserAction(RecognitionUserAction.FinishSequence);
        }

        /// <summary>
        /// Posts StartTest, which ProcessTrainingRunning handles the same way as FinishSequence:
        /// playback stops and the next stage is TrainingCompleted. The test itself then needs
        /// another StartTest from that stage.
        /// </summary>
        public void SwitchToTestReady()
        {
            if (EnsureInStages(RecognitionEngineStage.TrainingRunning))
            {
                SetUserAction(RecognitionUserAction.StartTest);
            }
        }

        public void IncreaseSpeed()
        {
            throw new NotImplementedException();
        }

        public void DecreaseSpeed()
        {
            throw new NotImplementedException();
        }

        public event EventHandler SequenceStopped;

        /// <summary>
        /// StartInTrainingMode decides whether SequencesReady leads to TrainingReady or TestReady,
        /// and it is set back to false when a test sequence starts. StartInShortTestMode chooses
        /// the short configuration, the short test sequence, IsExact = false and the Short_Test
        /// analytics label.
        /// </summary>
        public bool StartInTrainingMode { get; set; }
        public bool StartInShortTestMode { get; set; }
        /// <summary>
        /// Written only by StartTraining and StartTest, after their stage checks pass.
        /// </summary>
        public bool IsInTrainingMode { get; private set; }

        /// <summary>
        /// Posts Shutdown only in the five listed stages. In any other stage, such as
        /// TrainingCompleted or TestAborting, the call does nothing.
        /// </summary>
        public void TryShutdownWorkflow()
        {
            if (CurrentStage == RecognitionEngineStage.SequencesReady ||
                CurrentStage == RecognitionEngineStage.TrainingReady ||
                CurrentStage == RecognitionEngineStage.TrainingRunning ||
                CurrentStage == RecognitionEngineStage.TestReady ||
                CurrentStage == RecognitionEngineStage.TestRunning)
            {
                SetUserAction(RecognitionUserAction.Shutdown);
            }
        }

        /// <summary>
        /// Each branch returns the ProcessResult of one stage; an unknown stage value goes to
        /// ThrowInvalidStage.
        /// </summary>
        protected override ProcessResult ProcessCurrentStage()
        {
            switch (CurrentStage)
            {
                case RecognitionEngineStage.InitializingSequences:
                    return ProcessInitializingSequences();
                case RecognitionEngineStage.SequencesReady:
                    return ProcessSequencesReady();
                case RecognitionEngineStage.TrainingReady:
                    return ProcessTrainingReady();
                case RecognitionEngineStage.TrainingRunning:
                    return ProcessTrainingRunning();
                case RecognitionEngineStage.TrainingCompleted:
                    return ProcessTrainingCompleted();
                case RecognitionEngineStage.TestReady:
                    return ProcessTestReady();
                case RecognitionEngineStage.TestRunning:
                    return ProcessTestRunning();
                case RecognitionEngineStage.TestAborting:
                    return ProcessTestAborting();
                case RecognitionEngineStage.TestCompleted:
                    return ProcessTestCompleted();
                case RecognitionEngineStage.Completed:
                    return ProcessCompleted();
                default:
                    return ThrowInvalidStage(CurrentStage);
            }
        }

        private ProcessResult ProcessInitializingSequences()
        {
            // A session without a detection ends the run as Canceled, and SequencesReady is never
            // reached.
            if (InitializeRecognition() == false)
            {
                return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
            }

            return MoveToStage(RecognitionEngineStage.SequencesReady);
        }

        /// <summary>
        /// Throws if there is no current session, and returns false if the session has no
        /// detection. Otherwise it builds the recognition from the short or the full recognition
        /// configuration, depending on StartInShortTestMode, and attaches it to the session.
        /// </summary>
        private bool InitializeRecognition()
        {
            var sessionEnvelope = _sessionManagementService.CurrentSession;
            if (sessionEnvelope == null || sessionEnvelope.Session == null)
            {
                throw new InvalidOperationException("A session must exist");
            }

            ISession session = sessionEnvelope.Session;
            if (session.Detection == null)
            {
                return false;
            }

            var recognition = _recognitionFactory.Initialize(
                session.Detection,
                StartInShortTestMode
                    ? _sessionTemplateConfigurationSelectionService.Configurations.Current.RecognitionShort
                    : _sessionTemplateConfigurationSelectionService.Configurations.Current.Recognition);

            session.SetRecognition(recognition);

            // The sequence info is built from the newly created recognition, before the field is
            // read back from the session.
            _sequenceInfo = _sequenceController.CreateRecognitionSequenceInfo(recognition);

            // Cached from the session after SetRecognition, so the Recognition property returns
            // what the session holds.
            _recognition = session.Recognition;

            return true;
        }

        /// <summary>
        /// Puts everything on hold and moves on at once, without waiting for a user action.
        /// </summary>
        private ProcessResult ProcessSequencesReady()
        {
            SetAllOnHold();

            if (StartInTrainingMode)
            {
                return MoveToStage(RecognitionEngineStage.TrainingReady);
            }

            return MoveToStage(RecognitionEngineStage.TestReady);
        }

        private ProcessResult ProcessTrainingReady()
        {
            SetAllOnHold();

            var session = _sessionManagementService.CurrentSession.Session;
            var recognition = session.Recognition;

            // A fresh training sequence is assigned every time this stage is entered.
            recognition.TrainingSequence = _recognitionFactory.CreateTrainingSequence();

            var nextUserAction = WaitForUserAction();
            switch (nextUserAction)
            {
                case RecognitionUserAction.StartTraining:
                    return MoveToStage(RecognitionEngineStage.TrainingRunning);
                case RecognitionUserAction.Cancel:
                    SetAllOnHold();
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
                case RecognitionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
                default:
                    return ThrowInvalidUserAction(nextUserAction);
            }
        }

        private ProcessResult ProcessTrainingRunning()
        {
            // Marks content as running before playback starts. The training sequence uses the
            // feedback setting read at construction.
            _testController.SetContentTestRunning();
            var session = _sessionManagementService.CurrentSession.Session;
            var recognition = session.Recognition;

            _sequenceController.StartSequence(recognition.TrainingSequence, _showFeedbackInTrainingMode);

            var nextUserAction = WaitForUserAction();
            switch (nextUserAction)
            {
                // Both actions stop playback and lead to TrainingCompleted; StartTest does not
                // begin the test from this stage.
                case RecognitionUserAction.StartTest:
                case RecognitionUserAction.FinishSequence:
                    _sequenceController.StopPlayingSequence();
                    return MoveToStage(RecognitionEngineStage.TrainingCompleted);

                case RecognitionUserAction.Cancel:
                    _sequenceController.StopPlayingSequence();
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
                case RecognitionUserAction.Shutdown:
                    _sequenceController.StopPlayingSequence();
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);

                default:
                    return ThrowInvalidUserAction(nextUserAction);
            }

        }

        private ProcessResult ProcessTrainingCompleted()
        {
            SetAllOnHold();

            var session = _sessionManagementService.CurrentSession.Session;
            var recognition = session.Recognition;

            var nextUserAction = WaitForUserAction();
            switch (nextUserAction)
            {
                case RecognitionUserAction.StartTraining:
                    // Rerunning training always plays a newly created training sequence, never the
                    // one that just finished.
                    recognition.TrainingSequence = _recognitionFactory.CreateTrainingSequence();
                    return MoveToStage(RecognitionEngineStage.TrainingRunning);
                
                // Starts the test straight from here, skipping TestReady. Playback begins before
                // MoveToStage, so the sequence is already playing when TestRunning is processed.
                case RecognitionUserAction.StartTest:
                    recognition.TrainingSequence = _recognitionFactory.CreateTrainingSequence();
                    recognition.TestSequence = _recognitionFactory.CreateTestSequence(StartInShortTestMode);
                    StartInTrainingMode = false;

                    // Passes false for feedback, so test sequences never show feedback, whatever
                    // the training setting is.
                    _sequenceController.StartSequence(recognition.TestSequence, false);
                    return MoveToStage(RecognitionEngineStage.TestRunning);

                case RecognitionUserAction.Cancel:
                    _sequenceController.StopPlayingSequence();
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
                case RecognitionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);

                default:
                    return ThrowInvalidUserAction(nextUserAction);
            }
        }

        private ProcessResult ProcessTestReady()
        {
            SetAllOnHold();

            var session = _sessionManagementService.CurrentSession.Session;
            var recognition = session.Recognition;

            // Both sequences are rebuilt on every entry to this stage, and the test sequence
            // follows the current StartInShortTestMode.
            recognition.TrainingSequence = _recognitionFactory.CreateTrainingSequence();
            recognition.TestSequence = _recognitionFactory.CreateTestSequence(StartInShortTestMode);

            var nextUserAction = WaitForUserAction();
            switch (nextUserAction)
            {
                case RecognitionUserAction.StartTest:
                    StartInTrainingMode = false;
                    _sequenceController.StartSequence(recognition.TestSequence, false);
                    return MoveToStage(RecognitionEngineStage.TestRunning);
                case RecognitionUserAction.Cancel:
                    SetAllOnHold();
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
                case RecognitionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
                default:
                    return ThrowInvalidUserAction(nextUserAction);
            }
        }

        /// <summary>
        /// This method does not start playback. It sets IsExact, restarts the analytics scope and
        /// waits. Playback was started by the stage before, or, on a resume from TestAborting, it
        /// was never stopped.
        /// </summary>
        private ProcessResult ProcessTestRunning()
        {
            _testController.SetContentTestRunning();
            var session = _sessionManagementService.CurrentSession.Session;
            var recognition = session.Recognition;

            recognition.IsExact = !StartInShortTestMode;

            // Disposes any earlier scope without completing it. For example, TestRunning, then
            // Cancel to TestAborting, then Cancel back to TestRunning disposes the first scope and
            // opens a new one.
            if (_timedEventScope != null)
            {
                _timedEventScope.Dispose();
                _timedEventScope = null;
            }

            _timedEventScope = _analyticsSessionManager.TestStarted("Recognition_Timing", StartInShortTestMode ? "Short_Test" : "Exact_Test", false);
            
            var nextUserAction = WaitForUserAction();
            switch (nextUserAction)
            {
                // Neither action ends the run here; both go to TestAborting, which waits for
                // Cancel (resume) or Finish (abort).
                case RecognitionUserAction.Cancel:
                case RecognitionUserAction.Shutdown:
                    return MoveToStage(RecognitionEngineStage.TestAborting);

                // The controller's FinishSequence runs before the recognition is marked completed.
                // This path passes true as the first flag to UpdateSelectedSequence
                // (isCompletedShort), while FinishSequence below passes true as the second.
                case RecognitionUserAction.Finish:
                    UpdateSelectedSequence(true, false);
                    
                    _sequenceController.FinishSequence();
                    recognition.IsCompleted = true;
                    return MoveToStage(RecognitionEngineStage.TestCompleted);

                case RecognitionUserAction.FinishSequence:
                    recognition.IsCompleted = true;
                    UpdateSelectedSequence(false, true);

                    return MoveToStage(RecognitionEngineStage.TestCompleted);

                default:
                    return ThrowInvalidUserAction(nextUserAction);
            }
        }

        /// <summary>
        /// Playback is not stopped when this stage is entered, only when Finish confirms the abort.
        /// </summary>
        private ProcessResult ProcessTestAborting()
        {
            var session = _sessionManagementService.CurrentSession.Session;
            var recognition = session.Recognition;

            var nextUserAction = WaitForUserAction();
            switch (nextUserAction)
            {
                case RecognitionUserAction.Cancel:
                    return MoveToStage(RecognitionEngineStage.TestRunning);
                // Confirming clears completion, passes false for both flags, drops the test
                // sequence and ends the run as Canceled.
                case RecognitionUserAction.Finish:
                    _sequenceController.StopPlayingSequence();
                    recognition.IsCompleted = false;
                    UpdateSelectedSequence(false, false);
                    recognition.TestSequence = null;
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);
                default:
                    return ThrowInvalidUserAction(nextUserAction);
            }
        }

        private ProcessResult ProcessTestCompleted()
        {
            SetAllOnHold();

            // The only place where the scope is completed before it is disposed, so only a test
            // that reaches this stage is recorded as finished.
            if (_timedEventScope != null)
            {
                _timedEventScope.Complete();
                _timedEventScope.Dispose();
                _timedEventScope = null;
            }

            var nextUserAction = WaitForUserAction();

            switch (nextUserAction)
            {
                // Here Cancel means leaving after the test; it goes through Completed and ends as
                // Successful.
                case RecognitionUserAction.Cancel:
                    return MoveToStage(RecognitionEngineStage.Completed);
                case RecognitionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
                default:
                    return ThrowInvalidUserAction(nextUserAction);
            }
        }

        private ProcessResult ProcessCompleted()
        {
            return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Successful);
        }

        /// <summary>
        /// Does nothing when SequenceInfo is still null.
        /// </summary>
        private void UpdateSelectedSequence(bool isCompletedShort, bool isCompletedExact)
        {
            var sequenceInfo = SequenceInfo;
            if (sequenceInfo == null)
            {
                return;
            }

            sequenceInfo.Update(isCompletedShort, isCompletedExact);
        }

        /// <summary>
        /// Stops playback, clears the user-reaction flag and marks content as not running.
        /// </summary>
        private void SetAllOnHold()
        {
            _sequenceController.StopPlayingSequence();

            _sequenceInfo.UpdateIsUserReactionRequired(false);
            _testController.SetContentNoTestRunning();
        }

        private void OnApplicationExitServiceStartingCloseApplicationWorkflow(object sender, EventArgs e)
        {
            // Only in the running and ready stages. A close during TestRunning goes to
            // TestAborting, so the run stays open until Finish or Cancel is posted.
            if (CurrentStage == RecognitionEngineStage.TrainingRunning || CurrentStage == RecognitionEngineStage.TestRunning ||
                CurrentStage == RecognitionEngineStage.TrainingReady || CurrentStage == RecognitionEngineStage.TestReady)
            {
                Cancel();
            }
        }

        /// <summary>
        /// Every way of ending the run passes through here. It removes both subscriptions made in
        /// the constructor and disposes an open analytics scope without completing it, before the
        /// base FinishWorkflow builds the result.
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
