/*
 * A wizard step standing for a fixed set of engine stages given at construction; it is active
 * whenever the wizard's current stage is one of them. Initialize binds the step to its wizard, and
 * Wizard and GoToStageCommand throw InvalidOperationException until that has happened.
 */
using System;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;

namespace Norlebex.PhonemeTest.ApplicationServices.InlineWizard
{
    public abstract class InlineWizardStepBase<TEngineStage, TEngine> : IInlineWizardStep<TEngineStage, TEngine>
        where TEngineStage : struct
        where TEngine : class, IInlineEngine<TEngineStage>
    {
        private readonly TEngineStage[] _representingStages;
        private IInlineWizard<TEngineStage, TEngine> _wizard;

        protected InlineWizardStepBase(params TEngineStage[] representingStages)
        {
            _representingStages = representingStages;
        }

        public InlineWizardStepBase<TEngineStage, TEngine> Initialize(IInlineWizard<TEngineStage, TEngine> wizard)
        {
            _wizard = Guard.ArgumentNotNull(wizard, "wizard");
            return this;
        }

        public IInlineWizard<TEngineStage, TEngine> Wizard
        {
            get
            {
                EnsureInitialized();
                return _wizard;
            }
        }

        public ICommand<TEngineStage> GoToStageCommand
        {
            get
            {
                EnsureInitialized();
                return _wizard.GoToStageCommand;
            }
        }

        public bool IsStepActive
        {
            // Skips EnsureInitialized and reads _wizard directly. A step built with stages A and B
            // is active at A or B, and a step built with no stages is never active.
            get { return _representingStages.Contains(_wizard.CurrentStage); }
        }

        /// <summary>
        /// Empty hook the wizard calls when it selects this step as CurrentStep.
        /// </summary>
        public virtual void OnStepActivated()
        {}

        private void EnsureInitialized()
        {
            if (_wizard == null)
            {
                throw new InvalidOperationException("Wizard step has to be initialized before usage!");
            }
        }
    }
}
