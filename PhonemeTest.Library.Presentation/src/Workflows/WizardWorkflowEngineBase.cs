/*
 * Adds wizard progress tracking to the stage engine: a WizardInfo built from the given major
 * stages is updated with the current stage and its major stage whenever the stage changes. Derived
 * engines override GetMajorStageForStage to map minor stages onto the major stage they belong
 * under.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.Library.Presentation.Common;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Internal;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows
{
    public abstract class WizardWorkflowEngineBase<TResult, TEngineStage, TUserAction> : WorkflowEngineBase<TResult, TEngineStage, TUserAction>, IEngineBasedWizard<TEngineStage>
        where TResult : struct
        where TEngineStage : struct
        where TUserAction : struct
    {
        private readonly WizardInfo<TEngineStage> _wizardInfo;

        protected WizardWorkflowEngineBase(ILogService logService, IWorkflowWithBackgroundTaskContext engineContext, TEngineStage[] majorStages, TEngineStage initialStage)
            : base(logService, engineContext, initialStage)
        {
            _wizardInfo = new WizardInfo<TEngineStage>(majorStages);

            // The base constructor sets the initial stage without calling OnEngineStageChanged, so
            // the info is seeded here, treating the initial stage as its own major stage.
            UpdateWizardInfo(initialStage, initialStage);
        }

        public IWizardInfo<TEngineStage> WizardInfo
        {
            get { return _wizardInfo; }
        }

        protected override void OnEngineStageChanged(TEngineStage newStage)
        {
            base.OnEngineStageChanged(newStage);
            var majorStageForCurrentStage = GetMajorStageForStage(newStage);
            UpdateWizardInfo(newStage, majorStageForCurrentStage);
        }

        /// <summary>
        /// Default treats every stage as a major stage.
        /// </summary>
        protected virtual TEngineStage GetMajorStageForStage(TEngineStage stage)
        {
            return stage;
        }

        private void UpdateWizardInfo(TEngineStage currentStage, TEngineStage majorStageForCurrentStage)
        {
            _wizardInfo.Update(currentStage, majorStageForCurrentStage);
        }
    }
}
