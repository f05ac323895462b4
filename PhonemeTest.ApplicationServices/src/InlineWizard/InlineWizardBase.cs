/*
 * Binds presentation steps to an engine. After Initialize subscribes to the engine's
 * CurrentStageChanged, each stage change raises PropertyChanged for CurrentStage and picks a new
 * CurrentStep, calling that step's OnStepActivated. Derived classes register steps through
 * AddWizardStep, which binds each step to this wizard. GoToStageCommand forwards a stage to the
 * engine's GoToStage, which raises the change handled here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;

namespace Norlebex.PhonemeTest.ApplicationServices.InlineWizard
{
    public abstract class InlineWizardBase<TEngineStage, TEngine> : IInlineWizard<TEngineStage, TEngine> where TEngineStage : struct where TEngine : class, IInlineEngine<TEngineStage>
    {
        private TEngine _engine;
        private InlineWizardStepBase<TEngineStage, TEngine> _currentStep;
        private readonly List<InlineWizardStepBase<TEngineStage, TEngine>> _wizardSteps = new List<InlineWizardStepBase<TEngineStage, TEngine>>();

        protected InlineWizardBase()
        {
            GoToStageCommand = new Command<TEngineStage>(GoToStage);
        }

        public virtual void Initialize(TEngine engine)
        {
            _engine = Guard.ArgumentNotNull(engine, "engine");
            // The handler keeps CurrentStage and CurrentStep notifications in step with the
            // engine.
            _engine.CurrentStageChanged += OnCurrentStageChanged;
        }

        public ICommand<TEngineStage> GoToStageCommand { get; private set; }

        public TEngineStage CurrentStage
        {
            // Reads the engine without EnsureInitialized, so it fails with a
            // NullReferenceException before Initialize.
            get { return _engine.CurrentStage; }
        }

        public IInlineWizardStep<TEngineStage> CurrentStep
        {
            get { return _currentStep; }
        }

        public TEngine Engine
        {
            get
            {
                EnsureInitialized();
                return _engine;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected InlineWizardStepBase<TEngineStage, TEngine> AddWizardStep(InlineWizardStepBase<TEngineStage, TEngine> wizardStep)
        {
            // The step is bound before it is stored because IsStepActive reads the wizard's
            // CurrentStage.
            wizardStep.Initialize(this);
            _wizardSteps.Add(wizardStep);
            return wizardStep;
        }

        protected bool ChangeAndNotify<TField>(ref TField field, TField fieldValue, string propertyName)
        {
            return PropertyChanged.ChangeAndNotify(ref field, fieldValue, this, propertyName);
        }

        protected void Notify(string propertyName)
        {
            PropertyChanged.Notify(this, propertyName);
        }

        private void OnCurrentStageChanged(object sender, Core.EventArgs<TEngineStage> e)
        {
            Notify("CurrentStage");
            UpdateCurrentStep();
        }

        private void UpdateCurrentStep()
        {
            // List order decides which step wins when several cover the same stage. If none is
            // active, _currentStep keeps the previous step and no CurrentStep notification is
            // raised.
            foreach (var wizardStep in _wizardSteps)
            {
                if (!wizardStep.IsStepActive) continue;
                _currentStep = wizardStep;
                wizardStep.OnStepActivated();
                Notify("CurrentStep");
                break;
            }
        }

        private void EnsureInitialized()
        {
            if (_engine == null)
            {
                throw new InvalidOperationException("Wizard has to be initialized before usage!");
            }
        }

        private void GoToStage(TEngineStage stage)
        {
            EnsureInitialized();
            _engine.GoToStage(stage);
        }
    }
}
