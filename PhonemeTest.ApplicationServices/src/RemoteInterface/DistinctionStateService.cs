/*
 * Connects the distinction workflow to the remote interface. It listens to the sequence controller
 * and the workflow registration service, turns each event into a full call of
 * DistinctionStateSettings.Update or UpdateCurrentStage, and raises SettingsUpdated when the
 * settings report a change. Whenever registration info changes, it takes the engine from the last
 * running workflow if that is a distinction engine, and moves its stage subscription along with
 * it. Commands from the remote side go either to that engine, doing nothing while none is known,
 * or straight to the sequence controller. The three controller handlers differ only in the item
 * index, sound, answer and repeat values they pass.
 */
#region Organize Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine;
using Norlebex.PhonemeTest.Domain;

#endregion

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    /// <summary>
    /// Implementation of RemoteInterface services.
    /// </summary>
    public class DistinctionStateService : IDistinctionStateService
    {
        #region fields

        private readonly IDistinctionSequenceControllerService _distinctionSequenceControllerService;
        /// <summary>
        /// Created once in the constructor and exposed through Settings; every handler updates this
        /// one instance.
        /// </summary>
        private readonly DistinctionStateSettings _settings;
        private readonly IWorkflowRegistrationService _workflowRegistrationService;

        /// <summary>
        /// Engine whose CurrentStageChanged is subscribed. It is null until a distinction workflow
        /// is registered, and null again once that engine is no longer the last running workflow.
        /// </summary>
        private IDistinctionWorkflowEngine _distinctionWorkflowEngine = null;

        #endregion fields

        #region Constructor

        /// <summary>
        /// ctor
        /// </summary>
        public DistinctionStateService(ITranslationManager translationManager,
            IWorkflowRegistrationService workflowRegistrationService,
            IDistinctionSequenceControllerService distinctionSequenceControllerService
            )
        {
            _workflowRegistrationService = workflowRegistrationService.ArgumentNotNull("workflowRegistrationService");
            _distinctionSequenceControllerService = distinctionSequenceControllerService.ArgumentNotNull("distinctionSequenceControllerService");
            workflowRegistrationService.WorkflowRegistrationInfoUpdated += WorkflowRegistrationServiceOnWorkflowRegistrationInfoUpdated;

            // Sequence, stimulus, reaction-result and block-start changes share one handler, which
            // reports item index 0 and clears the sound, answer and repeat flags.
            _distinctionSequenceControllerService.CurrentSequenceChanged += DistinctionSequenceControllerServiceStateChanged;
            _distinctionSequenceControllerService.PlayingStimulusChanged += DistinctionSequenceControllerServiceStateChanged;
            _distinctionSequenceControllerService.CurrentUserReactionResultChanged += DistinctionSequenceControllerServiceStateChanged;
			_distinctionSequenceControllerService.PlayingBlockStarted += DistinctionSequenceControllerServiceStateChanged;

            _distinctionSequenceControllerService.PlayingStimulusStatusChanged += DistinctionSequenceControllerServicePlayingStimulusStatusChanged;
            _distinctionSequenceControllerService.PlayingBlockFinished += DistinctionSequenceControllerServicePlayingBlockFinished;

            _settings = new DistinctionStateSettings(translationManager);
        }
        #endregion Constructor

        #region WorkflowRegistrationService events

        private void WorkflowRegistrationServiceOnWorkflowRegistrationInfoUpdated(object sender, EventArgs eventArgs)
        {
            // Only the last running workflow is considered. If it is not a distinction engine, the
            // stored engine is dropped even when it is still running further back in the list.
            var currentWorkflow = _workflowRegistrationService.GetRunningWorkflows().LastOrDefault();
            var currentDistinctionWorkflowEngine = currentWorkflow as IDistinctionWorkflowEngine;

            if (currentDistinctionWorkflowEngine != null)
            {
                // Unsubscribing first leaves a single handler attached when the same engine is
                // found again on a later registration update.
                DeregisterCurrentStateChanged();
                _distinctionWorkflowEngine = currentDistinctionWorkflowEngine;
                _distinctionWorkflowEngine.CurrentStageChanged += DistinctionWorkflowEngineOnCurrentStageChanged;
            }
            else
            {
                DeregisterCurrentStateChanged();
            }
        }

        private void DeregisterCurrentStateChanged()
        {
            if (_distinctionWorkflowEngine != null)
            {
                _distinctionWorkflowEngine.CurrentStageChanged -= DistinctionWorkflowEngineOnCurrentStageChanged;
                _distinctionWorkflowEngine = null;
            }
        }

        #endregion
        #region IDistinctionWorkflowEngine events

        private void DistinctionWorkflowEngineOnCurrentStageChanged(object sender, EventArgs eventArgs)
        {
            var distinctionWorkflowEngine = sender as IDistinctionWorkflowEngine;
            if (distinctionWorkflowEngine != null)
            {
                _settings.UpdateCurrentStage(distinctionWorkflowEngine.CurrentStage);
                // Raised on every stage event, whatever UpdateCurrentStage returned.
                SettingsUpdated.Notify(this, EventArgs.Empty);
            }
        }

        #endregion

        #region DistinctionSequenceControllerService events

		 private void DistinctionSequenceControllerServicePlayingStimulusStatusChanged(object sender, StimulusPlayStatusChangedEventArgs e)
		{
			IList<DistinctionButtonType> distinctionItems = GetDistinctionItems();
			int progress = GetCurrentProgress();
			// The item index comes from the stimuli played in the block, and sound counts as
			// playing only for the Started status. Answer required and repeat are always false
			// here.
			if (_settings.Update(_distinctionSequenceControllerService.IsSequenceRunning,
								 _distinctionSequenceControllerService.IsTraining,
								 distinctionItems,
								 _distinctionSequenceControllerService.NumberOfStimuliPlayedInBlock,
								 e.StimulusPlayStatus == StimulusPlayStatus.Started,
								 false,
								 false,
								 progress,
								 _distinctionSequenceControllerService.CurrentUserReactionResult,
								 _distinctionSequenceControllerService.IsTrainingWithFeedback))
			{
				SettingsUpdated.Notify(this, EventArgs.Empty);
			}
		}
		 
		private void DistinctionSequenceControllerServiceStateChanged(object sender, EventArgs e)
        {
            var distinctionItems = GetDistinctionItems();
            int progress = GetCurrentProgress();
            // Passes 0 as the item index, which the settings show as item 1, with the sound,
            // answer and repeat flags all false.
            if (_settings.Update(_distinctionSequenceControllerService.IsSequenceRunning,
                _distinctionSequenceControllerService.IsTraining,
                distinctionItems,
                0,
                false,
                false,
				false,
                progress,
                _distinctionSequenceControllerService.CurrentUserReactionResult,
				_distinctionSequenceControllerService.IsTrainingWithFeedback))
            {
                SettingsUpdated.Notify(this, EventArgs.Empty);
            }
        }

        private void DistinctionSequenceControllerServicePlayingBlockFinished(object sender, EventArgs e)
        {
            var distinctionItems = GetDistinctionItems();
            int progress = GetCurrentProgress();

            // Repeat is allowed only while an engine is known and the presentations so far stay
            // below its allowed count: 1 of 2 gives true, 2 of 2 gives false.
            bool isRepeatEnabled = _distinctionWorkflowEngine != null
                                   && _distinctionSequenceControllerService.NumberOfPresentations
                                   < _distinctionWorkflowEngine.Distinction.NumberOfPresentationsAllowed;

            // The block-finished handler is the only one that reports an answer as required.
            if (_settings.Update(_distinctionSequenceControllerService.IsSequenceRunning,
                _distinctionSequenceControllerService.IsTraining,
                distinctionItems,
                _distinctionSequenceControllerService.NumberOfStimuliPlayedInBlock,
                false,
                true,
                isRepeatEnabled,
                progress,
                _distinctionSequenceControllerService.CurrentUserReactionResult,
                _distinctionSequenceControllerService.IsTrainingWithFeedback))
            {
                SettingsUpdated.Notify(this, EventArgs.Empty);
            }
        }

        #endregion
        #region Helpers

        private IList<DistinctionButtonType> GetDistinctionItems()
        {
            var distinctionItems = new List<DistinctionButtonType>();
            // Builds the enum values 0 up to the count minus one by casting the loop index. With 3
            // stimuli per block the list holds the values 0, 1 and 2; with 0 or fewer it is empty.
            for (var counter = 0; counter < _distinctionSequenceControllerService.NumberOfStimuliPerBlock; counter++)
            {
                distinctionItems.Add((DistinctionButtonType)counter);
            }

            return distinctionItems;
        }

        private int GetCurrentProgress()
        {
            int totalBlocks = _distinctionSequenceControllerService.IsTraining ? _distinctionSequenceControllerService.NumberOfTrainingBlocks : _distinctionSequenceControllerService.NumberOfTestBlocks;
            // Guards the division when the block count for the current mode, training or test, is
            // zero or negative.
            if (totalBlocks <= 0)
            {
                return 0;
            }

            // Integer percentage, multiplied before dividing so a partial share does not drop to
            // 0: 3 of 8 blocks gives 300/8 = 37.
            return 100*_distinctionSequenceControllerService.BlocksCounter/totalBlocks;
        }

        #endregion Helpers

        //Interface methods implementation

        #region IDistinctionStateService implementation

        /// <summary>
        /// Report user's reaction
        /// </summary>
        public void ReportUserReaction(DistinctionButtonType distinctionButtonType)
        {
            // Forwarded straight to the controller, whether or not an engine is known.
            _distinctionSequenceControllerService.ReportUserReaction(distinctionButtonType);
        }

        /// <summary>
        /// Starts the training
        /// </summary>
        public void StartTraining()
        {
            // The engine commands do nothing while no distinction engine is registered.
            if (_distinctionWorkflowEngine != null)
            {
                _distinctionWorkflowEngine.StartTraining();
            }
        }

        /// <summary>
        /// Starts the test
        /// </summary>
        public void StartTest()
        {
            if (_distinctionWorkflowEngine != null)
            {
                _distinctionWorkflowEngine.StartTest();
            }
        }

        #endregion

        /// <summary>
        /// Repeats the actual block
        /// </summary>
        public void Repeat()
        {
            // Goes to the controller rather than the engine, so it is forwarded even when no
            // engine is known.
            _distinctionSequenceControllerService.RepeatBlock();
        }

        /// <summary>
        /// Cancels the workflow.
        /// </summary>
        public void Cancel()
        {
            if (_distinctionWorkflowEngine != null)
            {
                _distinctionWorkflowEngine.Cancel();
            }
        }

        /// <summary>
        /// Continue the workflow, and go for the next block
        /// </summary>
        public void Continue()
        {
            if (_distinctionWorkflowEngine != null)
            {
                _distinctionWorkflowEngine.Continue();
            }
        }

        /// <summary>
        /// Gets Settings
        /// </summary>
        public IDistinctionStateSettings Settings
        {
            get
            {
                return _settings;
            }
        }

        /// <summary>
        /// EventHandler called when the settings are updated
        /// </summary>
        public event EventHandler SettingsUpdated;
    }
}
