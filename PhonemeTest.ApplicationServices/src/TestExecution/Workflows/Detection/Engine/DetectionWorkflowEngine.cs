/*
 * Drives a detection test as a stage machine. ProcessCurrentStage dispatches on CurrentStage, and
 * each stage method prepares the detection, reads the action recorded by the public methods
 * through WaitForUserAction, and then moves to another stage or ends the workflow. From
 * InitializingStartVolumes, a session detection and a backup of it are created, and then either
 * the self-test stages (TestReady, TestRunning, TestAborting, TestMuteAnsweredYes, TestCompleted)
 * or ProfessionalTestRunning follow. Abandoning the self test resets the detection and continues
 * in ProfessionalTestRunning. Every ending passes through DoFinishWorkflow, which detaches the
 * event handlers and disposes the analytics timing scope.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.General.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine
{
    public abstract class DetectionWorkflowEngine : WorkflowEngineBase<ShutdownSupportedWorkflowResult, DetectionEngineStage, DetectionUserAction>, IDetectionWorkflowEngine, IShutdownSupportedWorkflow
    {
        private readonly IDetectionFactory _detectionFactory;
        private readonly IDetectionSequenceControllerService _sequenceController;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly ITestControllerManagement _testController;
        private readonly ISessionTemplateConfigurationSelectionService _sessionTemplateConfigurationSelectionService;
        private readonly IViewsController _viewsController;
        private readonly IApplicationExitService _applicationExitService;
        private readonly IAnalyticsSessionManager _analyticsSessionManager;

        /// <summary>
        /// Null until InitializingStartVolumes runs; _sequenceInfo and _detection are replaced
        /// again whenever the self test is abandoned.
        /// </summary>
        private IDetectionSequenceInfo _sequenceInfo;
        private IDetection _detection;
        /// <summary>
        /// Built by the factory's Initialize when a detection is set up; the professional Cancel
        /// path rebuilds the session detection from it.
        /// </summary>
        private IDetection _backupDetection;

        /// <summary>
        /// Analytics timing for the current test. Entering a running stage disposes any previous
        /// scope before starting a new one, and only ProcessCompleted calls Complete on it.
        /// </summary>
        private ITimedEventScope _timedEventScope;

        /// <summary>
        /// Kept in a field so DoFinishWorkflow can unsubscribe the same delegate instance; a fresh
        /// lambda there would not match, and the relay would stay attached.
        /// </summary>
        private readonly EventHandler _sequenceStoppedRelay;

        protected DetectionWorkflowEngine(IDetectionFactory detectionFactory, ISessionManagementService sessionManagementService, IDetectionSequenceControllerService sequenceController, [LogServiceName] ILogService logService, IWorkflowWithBackgroundTaskContext engineContext, ITestControllerManagement testController, DetectionEngineStage initialStage, ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService, IViewsController viewsController, IApplicationExitService applicationExitService, IAnalyticsSessionManager analyticsSessionManager)
            : base(logService, engineContext, initialStage)
        {
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _detectionFactory = Guard.ArgumentNotNull(detectionFactory, "detectionFactory");
            _sequenceController = Guard.ArgumentNotNull(sequenceController, "sequenceController");
            _testController = Guard.ArgumentNotNull(testController, "testController");
            _sessionTemplateConfigurationSelectionService = Guard.ArgumentNotNull(sessionTemplateConfigurationSelectionService, "sessionTemplateConfigurationSelectionService");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _applicationExitService = Guard.ArgumentNotNull(applicationExitService, "applicationExitService");
            _analyticsSessionManager = Guard.ArgumentNotNull(analyticsSessionManager, "analyticsSessionManager");
            _timedEventScope = null;

            // Re-raises the controller's SequenceStopped as this engine's own event, with the
            // engine as sender.
            _sequenceStoppedRelay = (s, e) => this.SequenceStopped.Notify(this, EventArgs.Empty);
            _sequenceController.SequenceStopped += _sequenceStoppedRelay;

            // Removed again in DoFinishWorkflow, so closing the application only reaches a
            // workflow that has not yet finished.
            applicationExitService.StartingCloseApplicationWorkflow += OnApplicationExitServiceStartingCloseApplicationWorkflow;
        }



        public IDetection Detection
        {
            get
            {
                // Readable only in the stages after InitializingStartVolumes has assigned
                // _detection; Completed is not in the list.
                this.EnsureInStages(DetectionEngineStage.TestReady, DetectionEngineStage.TestRunning, DetectionEngineStage.TestAborting, DetectionEngineStage.TestMuteAnsweredYes, DetectionEngineStage.TestCompleted, DetectionEngineStage.ProfessionalTestRunning);
                return _detection;
            }
        }

        public IDetectionSequenceInfo SequenceInfo
        {
            get { return _sequenceInfo; }
        }

        /// <summary>
        /// Each public action checks the stage with EnsureInStages and then records a
        /// DetectionUserAction. The stage method waiting in WaitForUserAction decides what the
        /// action means, so Cancel in TestRunning starts an abort, while Cancel in TestAborting
        /// resumes the test.
        /// </summary>
        public void Cancel()
        {
            this.EnsureInStages(DetectionEngineStage.TestReady, DetectionEngineStage.TestRunning, DetectionEngineStage.TestAborting, DetectionEngineStage.TestMuteAnsweredYes, DetectionEngineStage.TestCompleted, DetectionEngineStage.ProfessionalTestRunning);
            this.SetUserAction(DetectionUserAction.Cancel);
        }

        public void MuteAnsweredYes()
        {
            this.EnsureInStages(DetectionEngineStage.TestRunning);
            this.SetUserAction(DetectionUserAction.MuteAnsweredYes);
        }

        public void Finish()
        {
            this.EnsureInStages(DetectionEngineStage.TestRunning, DetectionEngineStage.TestAborting, DetectionEngineStage.TestMuteAnsweredYes, DetectionEngineStage.ProfessionalTestRunning);
            this.SetUserAction(DetectionUserAction.Finish);
        }

        /// <summary>
        /// Unlike the other actions, StartTest is recorded only when EnsureInStages reports that
        /// the engine is in TestReady.
        /// </summary>
        public void StartTest()
        {
            if (this.EnsureInStages(DetectionEngineStage.TestReady))
            {
                IsInProfessionalTestMode = false;
                this.SetUserAction(DetectionUserAction.StartTest);
            }
        }

        public bool StartInSelfTestMode { get; set; }

        public void FinishSequence()
        {
            this.EnsureInStages(DetectionEngineStage.TestRunning);
            this.SetUserAction(DetectionUserAction.FinishSequence);
        }

        public bool IsInProfessionalTestMode { get; private set; }

        public void IncreaseSpeed()
        {
            throw new NotImplementedException();
        }

        public void DecreaseSpeed()
        {
            throw new NotImplementedException();
        }

        public event EventHandler SequenceStopped;

        #region IShutdownSupportedWorkflow members
        /// <summary>
        /// Does nothing outside the two running stages. In TestRunning, Shutdown is handled like
        /// Cancel and moves to TestAborting rather than ending the workflow; in
        /// ProfessionalTestRunning it ends with the Shutdown result.
        /// </summary>
        public void TryShutdownWorkflow()
        {
            if ((this.CurrentStage == DetectionEngineStage.TestRunning) || (this.CurrentStage == DetectionEngineStage.ProfessionalTestRunning))
            {
                this.SetUserAction(DetectionUserAction.Shutdown);
            }
        }
        #endregion

        protected override ProcessResult ProcessCurrentStage()
        {
            switch (CurrentStage)
            {
                case DetectionEngineStage.InitializingStartVolumes:
                    return ProcessInitializingStartVolumes();

                case DetectionEngineStage.TestReady:
                    return ProcessTestReady();

                case DetectionEngineStage.TestRunning:
                    return ProcessTestRunning();

                case DetectionEngineStage.TestAborting:
                    return ProcessTestAborting();

                case DetectionEngineStage.TestMuteAnsweredYes:
                    return ProcessTestMuteAnsweredYes();

                case DetectionEngineStage.TestCompleted:
                    return ProcessTestCompleted();

                case DetectionEngineStage.ProfessionalTestRunning:
                    return ProcessProfessionalTestRunning();

                case DetectionEngineStage.Completed:
                    return ProcessCompleted();

                default:
                    return ThrowInvalidStage(CurrentStage);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException unless there is a current session envelope holding a
        /// session.
        /// </summary>
        private ProcessResult ProcessInitializingStartVolumes()
        {
            var currentSessionEnvelope = _sessionManagementService.CurrentSession;
            if ((currentSessionEnvelope == null) || (currentSessionEnvelope.Session == null))
            {
                throw new InvalidOperationException("A session must exist");
            }

            var session = currentSessionEnvelope.Session;

            // The new detection is attached to the session and read back, so _detection is
            // whatever the session holds. The backup is then built from that detection with the
            // current configuration.
            var detection = _detectionFactory.CreateNew(_sessionTemplateConfigurationSelectionService.Configurations.Current.Detection);
            session.SetDetection(detection);
            _detection = session.Detection;

            _backupDetection = _detectionFactory.Initialize(_sessionTemplateConfigurationSelectionService.Configurations.Current.Detection, session.Detection);

            _sequenceInfo = _sequenceController.CreateDetectionSequenceInfo(detection);

            // StartInSelfTestMode selects the self-test path; otherwise the professional stage
            // runs directly.
            if (StartInSelfTestMode)
            {
                return MoveToStage(DetectionEngineStage.TestReady);
            }

            return MoveToStage(DetectionEngineStage.ProfessionalTestRunning);
        }

        private ProcessResult ProcessTestReady()
        {
            // Stops any playing sequence and clears the reaction prompt before a fresh test
            // sequence is put on the detection and marked exact.
            SetAllOnHold();

            var session = _sessionManagementService.CurrentSession.Session;
            var detection = session.Detection;
            var testSequence = _detectionFactory.CreateTestSequence();
            detection.TestSequence = testSequence;
            detection.IsExact = true;

            var isExecuted = WaitForUserAction();

            switch (isExecuted)
            {
                case DetectionUserAction.StartTest:
                    {
                        // Sets StartInSelfTestMode and starts playing the new test sequence before
                        // entering TestRunning.
                        StartInSelfTestMode = true;
                        _sequenceController.StartSequence(detection.TestSequence);
                        return MoveToStage(DetectionEngineStage.TestRunning);
                    }

                case DetectionUserAction.Cancel:
                    SetAllOnHold();
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled);

                case DetectionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
            }
            return this.ThrowInvalidUserAction(isExecuted);
        }

        private ProcessResult ProcessTestRunning()
        {
            _testController.SetContentTestRunning();

            var session = _sessionManagementService.CurrentSession.Session;
            var detection = session.Detection;

            // Re-entering this stage, for example after Cancel in TestAborting resumes the test,
            // disposes the earlier Self_Test scope without completing it and starts a new one.
            if (_timedEventScope != null)
            {
                _timedEventScope.Dispose();
                _timedEventScope = null;
            }
            _timedEventScope = _analyticsSessionManager.TestStarted("Detection_Timing", "Self_Test", false);

            var action = this.WaitForUserAction();

            switch (action)
            {
                case DetectionUserAction.Cancel:
                case DetectionUserAction.Shutdown:
                    return MoveToStage(DetectionEngineStage.TestAborting);

                case DetectionUserAction.MuteAnsweredYes:
                    return MoveToStage(DetectionEngineStage.TestMuteAnsweredYes);

                // Finish ends the test early: the detection is marked incomplete and the
                // controller is told to finish the sequence. FinishSequence marks the detection
                // complete and leaves the controller alone. Both go to TestCompleted.
                case DetectionUserAction.Finish:
                    detection.IsCompleted = false;
                    UpdateSelectedSequence(false);
                    _sequenceController.FinishSequence();
                    return MoveToStage(DetectionEngineStage.TestCompleted);

                case DetectionUserAction.FinishSequence:
                    detection.IsCompleted = true;
                    UpdateSelectedSequence(true);
                    return MoveToStage(DetectionEngineStage.TestCompleted);
            }
            return this.ThrowInvalidUserAction(action);
        }

        private ProcessResult ProcessTestAborting()
        {
            var session = _sessionManagementService.CurrentSession.Session;
            var detection = session.Detection;

            var action = this.WaitForUserAction();

            switch (action)
            {
                // Cancel here withdraws the abort and returns to TestRunning.
                case DetectionUserAction.Cancel:
                    return MoveToStage(DetectionEngineStage.TestRunning);

                // Confirming the abort stops playback, marks the self test incomplete and drops
                // its test sequence. It then replaces the session detection with a fresh
                // Initialize result, along with a new backup and sequence info, hides the second
                // screen and continues with the professional test.
                case DetectionUserAction.Finish:
                    _sequenceController.StopPlayingSequence();
                    detection.IsCompleted = false;
                    UpdateSelectedSequence(false);

                    detection.TestSequence = null;
                    detection = _detectionFactory.Initialize(_sessionTemplateConfigurationSelectionService.Configurations.Current.Detection, session.Detection);

                    session.SetDetection(detection);
                    _detection = session.Detection;
                    _backupDetection = _detectionFactory.Initialize(_sessionTemplateConfigurationSelectionService.Configurations.Current.Detection, session.Detection);

                    _sequenceInfo = _sequenceController.CreateDetectionSequenceInfo(detection);

                    _viewsController.UpdateIsSecondScreenShown(false);

                    return MoveToStage(DetectionEngineStage.ProfessionalTestRunning);
            }
            return this.ThrowInvalidUserAction(action);
        }

        private ProcessResult ProcessTestMuteAnsweredYes()
        {
            var session = _sessionManagementService.CurrentSession.Session;
            var detection = session.Detection;

            var action = this.WaitForUserAction();

            switch (action)
            {
                // Cancel and Finish both run the same reset as a confirmed abort and continue with
                // the professional test.
                case DetectionUserAction.Cancel:
                case DetectionUserAction.Finish:
                    _sequenceController.StopPlayingSequence();
                    detection.IsCompleted = false;
                    UpdateSelectedSequence(false);
                    detection.TestSequence = null;
                    detection = _detectionFactory.Initialize(_sessionTemplateConfigurationSelectionService.Configurations.Current.Detection, session.Detection);
                    session.SetDetection(detection);
                    _detection = session.Detection;
                    _backupDetection = _detectionFactory.Initialize(_sessionTemplateConfigurationSelectionService.Configurations.Current.Detection, session.Detection);

                    _sequenceInfo = _sequenceController.CreateDetectionSequenceInfo(detection);

                    _viewsController.UpdateIsSecondScreenShown(false);
                    return MoveToStage(DetectionEngineStage.ProfessionalTestRunning);
            }
            return this.ThrowInvalidUserAction(action);
        }

        private ProcessResult ProcessProfessionalTestRunning()
        {
            if (_timedEventScope != null)
            {
                _timedEventScope.Dispose();
                _timedEventScope = null;
            }
            _timedEventScope = _analyticsSessionManager.TestStarted("Detection_Timing", "HCP_Test", false);

            // While this stage waits, the controller's skip callback maps to Finish and its abort
            // callback maps to Cancel. The using blocks dispose both registrations on every exit,
            // including the throw.
            using (_testController.RegisterSkipTestCallback(Finish))
            {
                using (_testController.RegisterAbortSessionCallback(Cancel))
                {
                    var action = this.WaitForUserAction();

                    switch (action)
                    {
                        case DetectionUserAction.Cancel:
                            _sequenceController.StopPlayingSequence();
                            // Restores the session detection from the backup taken at setup,
                            // rebuilt through Initialize, before ending as Canceled.
                            _sessionManagementService.CurrentSession.Session.SetDetection(_detectionFactory.Initialize(_sessionTemplateConfigurationSelectionService.Configurations.Current.Detection, _backupDetection));
                            return (DoFinishWorkflow(ShutdownSupportedWorkflowResult.Canceled));

                        case DetectionUserAction.Finish:
                            _sequenceController.StopPlayingSequence();
                            return MoveToStage(DetectionEngineStage.Completed);

                        case DetectionUserAction.Shutdown:
                            _sequenceController.StopPlayingSequence();
                            return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
                    }
                    return this.ThrowInvalidUserAction(action);
                }
            }
        }

        private ProcessResult ProcessTestCompleted()
        {
            SetAllOnHold();

            var action = this.WaitForUserAction();

            switch (action)
            {
                // Cancel leads to Completed and so to a Successful result.
                case DetectionUserAction.Cancel:
                    return MoveToStage(DetectionEngineStage.Completed);
                case DetectionUserAction.Shutdown:
                    return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Shutdown);
            }
            return this.ThrowInvalidUserAction(action);
        }

        private ProcessResult ProcessCompleted()
        {
            // Only this path marks the timing scope complete before disposing it; every other exit
            // just disposes it.
            if (_timedEventScope != null)
            {
                _timedEventScope.Complete();
                _timedEventScope.Dispose();
                _timedEventScope = null;
            }
            return DoFinishWorkflow(ShutdownSupportedWorkflowResult.Successful);
        }

        private void UpdateSelectedSequence(bool isCompleted)
        {
            // Does nothing while no sequence info exists.
            var si = this.SequenceInfo;
            if (si == null)
            {
                return;
            }
            si.Update(isCompleted);
        }

        private void SetAllOnHold()
        {
            // The constructor already rejects null controllers, so in practice this is skipped
            // only while _sequenceInfo has not been created.
            if ((_sequenceController != null) && (_sequenceInfo != null) && (_testController != null))
            {
                _sequenceController.StopPlayingSequence();
                _sequenceInfo.UpdateIsUserReactionRequired(false);
                _testController.SetContentNoTestRunning();
            }
        }

        private void OnApplicationExitServiceStartingCloseApplicationWorkflow(object sender, EventArgs e)
        {
            // In TestRunning, Cancel moves to TestAborting instead of ending; in the other two
            // stages it ends the workflow as Canceled.
            if (CurrentStage == DetectionEngineStage.ProfessionalTestRunning || CurrentStage == DetectionEngineStage.TestRunning || CurrentStage == DetectionEngineStage.TestReady)
            {
                Cancel();
            }
        }

        /// <summary>
        /// Every ending of the workflow passes through here, so the event handlers are detached and
        /// the timing scope is disposed before FinishWorkflow reports the result.
        /// </summary>
        private ProcessResult DoFinishWorkflow(ShutdownSupportedWorkflowResult result)
        {
            _sequenceController.SequenceStopped -= _sequenceStoppedRelay;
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
