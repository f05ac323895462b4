/*
 * Mirrors the state of a running detection test into DetectionStateSettings for a remote interface
 * and sends remote commands back. It follows the workflow registration service and keeps a
 * CurrentStageChanged subscription only while the last running workflow is an
 * IDetectionWorkflowEngine. Sequence, stimulus, reaction and play status events from the detection
 * sequence controller service rebuild the settings from that service. SettingsUpdated is raised on
 * every stage change, and for those other events only when Update reports a change. Reaction
 * reports and repeats go to the controller service, while StartTest and Cancel go to the current
 * engine and do nothing without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    public class DetectionStateService : IDetectionStateService
    {
        private readonly IDetectionSequenceControllerService _detectionSequenceControllerService;
        private readonly DetectionStateSettings _settings;
        private readonly IWorkflowRegistrationService _workflowRegistrationService;
        /// <summary>
        /// The engine whose stage events are subscribed; it is null whenever the last running
        /// workflow is not a detection engine.
        /// </summary>
        private IDetectionWorkflowEngine _detectionWorkflowEngine;

        public DetectionStateService(ITranslationManager translationManager, IWorkflowRegistrationService workflowRegistrationService, IDetectionSequenceControllerService detectionSequenceControllerService)
        {
            _workflowRegistrationService = workflowRegistrationService.ArgumentNotNull("workflowRegistrationService");
            _detectionSequenceControllerService = detectionSequenceControllerService.ArgumentNotNull("detectionSequenceControllerService");

            workflowRegistrationService.WorkflowRegistrationInfoUpdated += WorkflowRegistrationServiceOnWorkflowRegistrationInfoUpdated;

            // These three events share one handler, which passes false for the playing, stopped
            // and repeatable flags.
            _detectionSequenceControllerService.CurrentSequenceChanged += DetectionSequenceControllerServiceStateChanged;
            _detectionSequenceControllerService.PlayingStimulusChanged += DetectionSequenceControllerServiceStateChanged;
            _detectionSequenceControllerService.CurrentUserReactionResultChanged += DetectionSequenceControllerServiceStateChanged;
            _detectionSequenceControllerService.PlayingStimulusStatusChanged += DetectionSequenceControllerServicePlayingStimulusStatusChanged;

            _settings = new DetectionStateSettings(translationManager);
        }

        #region handler/trigger

        private void WorkflowRegistrationServiceOnWorkflowRegistrationInfoUpdated(object sender, EventArgs eventArgs)
        {
            var detectionWorkflowEngine = _workflowRegistrationService.GetRunningWorkflows().LastOrDefault() as IDetectionWorkflowEngine;

            if (detectionWorkflowEngine != null)
            {
                // Unsubscribing from the previous engine first keeps at most one subscription.
                // When the same engine is reported again, its handler is removed and added once
                // more rather than doubled.
                DeregisterCurrentStateChanged();
                _detectionWorkflowEngine = detectionWorkflowEngine;
                _detectionWorkflowEngine.CurrentStageChanged += DetectionWorkflowEngineOnCurrentStageChanged;
            }
            else
            {
                DeregisterCurrentStateChanged();
            }
        }

        private void DeregisterCurrentStateChanged()
        {
            if (_detectionWorkflowEngine != null)
            {
                _detectionWorkflowEngine.CurrentStageChanged -= DetectionWorkflowEngineOnCurrentStageChanged;
                _detectionWorkflowEngine = null;
            }
        }

        private void DetectionWorkflowEngineOnCurrentStageChanged(object sender, EventArgs eventArgs)
        {
            IDetectionWorkflowEngine detectionWorkflowEngine = sender as IDetectionWorkflowEngine;
            if (detectionWorkflowEngine != null)
            {
                // Stage changes raise SettingsUpdated every time, unlike the other handlers, which
                // depend on the result of Update.
                _settings.UpdateCurrentStage(detectionWorkflowEngine.CurrentStage);
                SettingsUpdated.Notify(this, EventArgs.Empty);
            }
        }

        private void DetectionSequenceControllerServicePlayingStimulusStatusChanged(object sender, StimulusPlayStatusChangedEventArgs e)
        {
            var detectionButtonTypes = GetDetectionItems();
            var currentProgress = GetCurrentProgress();
            // Without a registered detection engine, repeat is disabled.
            var isRepeatable = _detectionWorkflowEngine != null &&
                _detectionSequenceControllerService.NumberOfPresentations < _detectionWorkflowEngine.SequenceInfo.Detection.NumberOfPresentationsAllowed;
            // Started and Stopped map to separate flags, so any other play status sets both to
            // false. Example: with 1 of 2 allowed presentations used, repeat is enabled, and with
            // 2 of 2 it is not.
            if (
                _settings.Update(_detectionSequenceControllerService.IsSequenceRunning, detectionButtonTypes, e.StimulusPlayStatus == StimulusPlayStatus.Started,
                                 e.StimulusPlayStatus == StimulusPlayStatus.Stopped, isRepeatable, currentProgress, _detectionSequenceControllerService.CurrentUserReactionResult))
            {
                SettingsUpdated.Notify(this, EventArgs.Empty);
            }
        }

        private void DetectionSequenceControllerServiceStateChanged(object sender, EventArgs e)
        {
            var detectionButtonTypes = GetDetectionItems();
            var currentProgress = GetCurrentProgress();
            // Playing, stopped and repeatable are passed as false here; only the play status
            // handler sets them from real values.
            if (
                _settings.Update(_detectionSequenceControllerService.IsSequenceRunning, detectionButtonTypes, false, false, false, currentProgress, _detectionSequenceControllerService.CurrentUserReactionResult))
            {
                SettingsUpdated.Notify(this, EventArgs.Empty);
            }
        }

        private IList<DetectionButtonType> GetDetectionItems()
        {
            var result = new List<DetectionButtonType>();
            // The list always holds the first three DetectionButtonType values by number, 0, 1 and
            // 2, whatever the current sequence.
            for (int i = 0; i < 3; i++)
            {
                result.Add((DetectionButtonType)i);
            }
            return result;
        }

        private int GetCurrentProgress()
        {
            var currentProgress = 0;
            if ((_detectionSequenceControllerService.CurrentSequence != null))
            {
                // Integer percentage, truncated: 7 of 20 items gives 700 / 20 = 35, and 1 of 3
                // gives 33. Multiplying before dividing keeps values other than 0 and 100.
                currentProgress = (100 * _detectionSequenceControllerService.StimulusCounter) / (_detectionSequenceControllerService.CurrentSequence.DetectionItems.Count);
            }

            return currentProgress;
        }

        #endregion

        #region Implementation of IDetectionStateService

        public void ReportUserReaction(DetectionButtonType detectionButtonType)
        {
            // Only the Detected button counts as a positive reaction; every other button type
            // reports false.
            _detectionSequenceControllerService.ReportUserReaction((detectionButtonType == DetectionButtonType.Detected));
        }

        public void Repeat()
        {
            // Replay is sent to the controller service even when no detection engine is
            // registered.
            _detectionSequenceControllerService.Replay();
        }

        public void StartTest()
        {
            if (_detectionWorkflowEngine != null)
            {
                _detectionWorkflowEngine.StartTest();
            }
        }

        public void Cancel()
        {
            if (_detectionWorkflowEngine != null)
            {
                _detectionWorkflowEngine.Cancel();
            }
        }

        #endregion

        #region Implementation of ISettingsService<out IDetectionStateSettings>

        public IDetectionStateSettings Settings
        {
            get { return _settings; }
        }

        public event EventHandler SettingsUpdated;

        #endregion
    }
}
