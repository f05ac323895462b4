/*
 * Base for a wizard step that is its own major step and becomes the wizard's current step whenever
 * the engine reaches one of the stages it represents.
 */
using System.Linq;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public abstract class
        MajorWizardStepBase<TWizard, TWizardControl, TWizardEngine, TEngineStage> :
            WizardStepBase<TWizard, TWizardControl, TWizardEngine, TEngineStage>
        where TWizard : class, IWizard<TWizard>
        where TWizardControl : class, IWizardControl<TWizard, TWizardEngine, TEngineStage>, TWizard
        where TWizardEngine : class, IWorkflowEngine<TEngineStage>
        where TEngineStage : struct
    {
        private readonly TEngineStage[] _representingEngineStages;

        protected MajorWizardStepBase(params TEngineStage[] representingEngineStages)
        {
            _representingEngineStages = Guard.ArgumentNotNull(representingEngineStages, "representingEngineStages");
        }

        /// <summary>
        /// Runs on wizard initialization and on every engine stage change. The Update hook sees the
        /// membership result before ChangeToStep, so derived state is refreshed first. With no
        /// representing stages, the step is never made current.
        /// </summary>
        protected override void UpdateBasedOnCurrentStage(TEngineStage currentStage)
        {
            var isCurrentEngineStage = _representingEngineStages.Contains(currentStage);

            Update(isCurrentEngineStage);

            if (isCurrentEngineStage)
            {
                WizardControl.ChangeToStep(this);
            }
        }

        public override IWizardStep<TWizard> MajorStep
        {
            get
            {
                return this;
            }
        }

        protected virtual void Update(bool isRepresentingCurrentStage)
        {
        }
    }
}
