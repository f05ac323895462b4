/*
 * Connects the recognition sequence controller and the running recognition workflow engine to one
 * RecognitionStateSettings snapshot for a remote interface, and passes remote commands back to
 * them. Each controller event rebuilds the snapshot from the controller's counters and the current
 * session's training sequence. SettingsUpdated is raised only when Update reports a change.
 * Workflow registration updates decide which engine is tracked, and that engine's stage changes
 * are copied into the settings. Start and cancel commands do nothing while no engine is tracked,
 * but reactions and repeat go straight to the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    public class RecognitionStateService : IRecognitionStateService
    {
        private readonly ISessionManagementService _sessionManagementService;
        private readonly IRecognitionSequenceControllerService _recognitionSequenceControllerService;
        private readonly RecognitionStateSettings _settings;
        private readonly IWorkflowRegistrationService _workflowRegistrationService;
        /// <summary>
        /// Holds the last running workflow when it is a recognition engine, and null otherwise. It
        /// is only replaced through the registration handler, which unsubscribes the previous
        /// engine first.
        /// </summary>
        private IRecognitionWorkflowEngine _recognitionWorkflowEngine;

        public RecognitionStateService(ITranslationManager translationManager, 
            IWorkflowRegistrationService workflowRegistrationService,  
            IRecognitionSequenceControllerService recognitionSequenceControllerService,
            ISessionManagementService sessionManagementService)
        {
            _workflowRegistrationService = workflowRegistrationService.ArgumentNotNull("workflowRegistrationService");
            _recognitionSequenceControllerService = recognitionSequenceControllerService.ArgumentNotNull("recognitionSequenceControllerService");
            // The handler is not run here, so an engine that was already running before
            // construction is tracked only after the next registration update.
            _workflowRegistrationService.WorkflowRegistrationInfoUpdated += WorkflowRegistrationServiceOnWorkflowRegistrationInfoUpdated;
            _sessionManagementService = sessionManagementService.ArgumentNotNull("sessionManagementService");
            _recognitionSequenceControllerService.CurrentSequenceChanged += RecognitionSequenceControllerServiceStateChanged;
            _recognitionSequenceControllerService.PlayingStimulusChanged += RecognitionSequenceControllerServiceStateChanged;
            _recognitionSequenceControllerService.CurrentUserReactionResultChanged += RecognitionSequenceControllerServiceStateChanged;
            _recognitionSequenceControllerService.PlayingStimulusStatusChanged += RecognitionSequenceControllerServicePlayingStimulusStatusChanged;
            // The snapshot belongs to this service and is changed only by the handlers below.
            _settings = new RecognitionStateSettings(translationManager);
        }

        
        private void WorkflowRegistrationServiceOnWorkflowRegistrationInfoUpdated(object sender, EventArgs eventArgs)
        {
            // Only the last running workflow is checked. If it is not a recognition engine, or
            // nothing is running, the cast gives null and tracking stops, even when an earlier
            // workflow is a recognition engine.
            var recognitionWorkflowEngine = _workflowRegistrationService.GetRunningWorkflows().LastOrDefault() as IRecognitionWorkflowEngine;
            if (recognitionWorkflowEngine != null)
            {
                // Unsubscribing before the switch stops the old engine from writing stages into
                // the settings. It also avoids a double subscription when the same engine is
                // registered again.
                DeregisterCurrentStateChanged();
                _recognitionWorkflowEngine = recognitionWorkflowEngine;
                _recognitionWorkflowEngine.CurrentStageChanged += RecognitionWorkflowEngineOnCurrentStageChanged;
            }
            else
            {
                DeregisterCurrentStateChanged();
            }
        }

        private void DeregisterCurrentStateChanged()
        {
            if (_recognitionWorkflowEngine != null)
            {
                _recognitionWorkflowEngine.CurrentStageChanged -= RecognitionWorkflowEngineOnCurrentStageChanged;
                _recognitionWorkflowEngine = null;
            }
        }

        private void RecognitionWorkflowEngineOnCurrentStageChanged(object sender, EventArgs eventArgs)
        {
            // The stage is read from the sender, and a sender that is not an engine is ignored.
            // The return value of UpdateCurrentStage is not checked, so SettingsUpdated fires on
            // every stage event, even when the stage string is unchanged.
            var recognitionWorkflowEngine = sender as IRecognitionWorkflowEngine;
            if (recognitionWorkflowEngine != null)
            {
                _settings.UpdateCurrentStage(recognitionWorkflowEngine.CurrentStage);
                SettingsUpdated.Notify(this);
            }
        }
        
        /// <summary>
        /// Play status sets the sound and answer flags: Started sets IsSoundPlaying, Stopped sets
        /// IsUserAnswerRequired, and any other status clears both.
        /// </summary>
        private void RecognitionSequenceControllerServicePlayingStimulusStatusChanged(object sender, StimulusPlayStatusChangedEventArgs e)
        {
            var progress = GetCurrentProgress();
            var recognitionItems = GetRecognitionItems();
            // Repeat stays enabled while presentations remain. For example, with 2 allowed and 1
            // done, 1 < 2 is true. Without a registered engine, repeat is disabled.
            var isRepeatEnabledUpdated = _recognitionWorkflowEngine != null &&
                _recognitionSequenceControllerService.NumberOfPresentations < _recognitionWorkflowEngine.SequenceInfo.Recognition.NumberOfPresentationsAllowed;
            if (_settings.Update(_recognitionSequenceControllerService.IsSequenceRunning, 
                _recognitionSequenceControllerService.IsTraining, 
                recognitionItems, 
                e.StimulusPlayStatus == StimulusPlayStatus.Started, 
                e.StimulusPlayStatus == StimulusPlayStatus.Stopped, 
                isRepeatEnabledUpdated, 
                progress, 
                _recognitionSequenceControllerService.CurrentUserReactionResult,
                _recognitionSequenceControllerService.IsTrainingWithFeedback))
            {
                SettingsUpdated.Notify(this);
            }
        }

        /// <summary>
        /// Sequence, playing stimulus and reaction result changes pass false for the sound, answer
        /// and repeat flags. These events therefore clear those flags until the next play status
        /// event.
        /// </summary>
        private void RecognitionSequenceControllerServiceStateChanged(object sender, EventArgs e)
        {
            var progress = GetCurrentProgress();
            var recognitionItems = GetRecognitionItems();
            if (_settings.Update(
                _recognitionSequenceControllerService.IsSequenceRunning, 
                _recognitionSequenceControllerService.IsTraining,
                recognitionItems, 
                false, 
                false, 
                false,
                progress,
                _recognitionSequenceControllerService.CurrentUserReactionResult, 
                _recognitionSequenceControllerService.IsTrainingWithFeedback))
            {
                SettingsUpdated.Notify(this);
            }
        }
        
        /// <summary>
        /// Returns the logatomes of the current session's training sequence, or an empty list when
        /// any link in that chain is null. The session is not consulted for whether training or a
        /// test is running.
        /// </summary>
        private IList<IRecognitionLogatome> GetRecognitionItems()
        {
            IList<IRecognitionLogatome> recognitionItems = new List<IRecognitionLogatome>();
            if (_sessionManagementService != null && _sessionManagementService.CurrentSession != null && 
                _sessionManagementService.CurrentSession.Session != null && _sessionManagementService.CurrentSession.Session.Recognition != null)
            {
                if (_sessionManagementService.CurrentSession.Session.Recognition.TrainingSequence != null)
                {
                    recognitionItems = _sessionManagementService.CurrentSession.Session.Recognition.TrainingSequence.RecognitionLogatomes;
                }
            }
            return recognitionItems;
        }

        /// <summary>
        /// Gives the percentage of stimuli presented, using integer division: 3 of 8 gives 300 / 8
        /// = 37. A zero or negative stimulus count returns 0, which avoids dividing by zero.
        /// </summary>
        private int GetCurrentProgress()
        {
            if (_recognitionSequenceControllerService.NumberOfStimuli <= 0)
            {
                return 0;
            }

            return 100 * _recognitionSequenceControllerService.StimulusCounter / _recognitionSequenceControllerService.NumberOfStimuli;
        }
        
        /// <summary>
        /// Forwarded without checking for an engine, unlike the start and cancel commands.
        /// </summary>
        public void ReportUserReaction(LogatomeType logatomeType)
        {
            _recognitionSequenceControllerService.ReportUserReaction(logatomeType);
        }

        public void Repeat()
        {
            _recognitionSequenceControllerService.Replay();
        }

        /// <summary>
        /// Does nothing when no recognition engine is tracked.
        /// </summary>
        public void StartTraining()
        {
            if (_recognitionWorkflowEngine != null)
            {
                _recognitionWorkflowEngine.StartTraining();
            }
        }

        public void StartTest()
        {
            if (_recognitionWorkflowEngine != null)
            {
                _recognitionWorkflowEngine.StartTest();
            }
        }

        public void Cancel()
        {
            if (_recognitionWorkflowEngine != null)
            {
                _recognitionWorkflowEngine.Cancel();
            }
        }

        public IRecognitionStateSettings Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// Raised with this service as sender after a handler has changed the settings.
        /// </summary>
        public event EventHandler SettingsUpdated;
    }
}
