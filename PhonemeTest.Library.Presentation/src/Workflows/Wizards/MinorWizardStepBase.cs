/*
 * Base for a wizard step that follows engine stages like a major step but belongs to a major step
 * supplied later through a callback.
 */
using System;
using System.Linq;

using Norlebex.Core;



namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public abstract class
        MinorWizardStepBase<TWizard, TWizardControl, TWizardEngine, TEngineStage> :
            WizardStepBase<TWizard, TWizardControl, TWizardEngine, TEngineStage>
        where TWizard : class, IWizard<TWizard>
        where TWizardControl : class, IWizardControl<TWizard, TWizardEngine, TEngineStage>, TWizard
        where TWizardEngine : class, IWorkflowEngine<TEngineStage>
        where TEngineStage : struct
    {
        protected MinorWizardStepBase(params TEngineStage[] representingEngineStages)
        {
            _representingEngineStages = Guard.ArgumentNotNull(representingEngineStages, "representingEngineStages");
        }

        protected override void UpdateBasedOnCurrentStage(TEngineStage currentStage)
        {
            var isCurrentEngineStage = _representingEngineStages.Contains(currentStage);

            Update(isCurrentEngineStage);

            if (isCurrentEngineStage)
            {
                WizardControl.ChangeToStep(this);
            }
        }

        /// <summary>
        /// Throws until SetMajorStep has been given a callback. WizardBase.MajorSteps reads
        /// IsMajorStep, and so this getter, on every step, so each minor step needs its callback
        /// before any step of the wizard is changed to, including during InitializeEngine.
        /// </summary>
        public override IWizardStep<TWizard> MajorStep
        {
            get
            {
                if (_majorStepCallback == null)
                {
                    throw new InvalidOperationException("Major step has to be initialized for minor steps!");
                }

                return _majorStepCallback();
            }
        }

        protected virtual void Update(bool isRepresentingCurrentStage)
        {
        }


        /// <summary>
        /// The callback is stored, not invoked, so the major step may be resolved after this step
        /// is built. Passing null restores the throwing state.
        /// </summary>
        protected void SetMajorStep(Func<IWizardStep<TWizard>> majorStepCallback)
        {
            _majorStepCallback = majorStepCallback;
        }

        #region Private Stuff

        private readonly TEngineStage[] _representingEngineStages;
        private Func<IWizardStep<TWizard>> _majorStepCallback;

        #endregion
    }
}
