/*
 * Holds a wizard's steps and its single current step, and connects them to a workflow engine.
 * Derived classes add steps with AddWizardStep and then call InitializeEngine once, which hands
 * this wizard to every step. Steps then call ChangeToStep as the engine moves, and the
 * CurrentStepChanged event tells each step whether it is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Norlebex.Core;
using Norlebex.Core.Collections;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public abstract class WizardBase<TWizard, TWizardControl, TEngine, TEngineStage> : IWizardControl<TWizard, TEngine, TEngineStage>,
                                                                                       IWizard<TWizard>
        where TWizard : class, IWizard<TWizard>
        where TWizardControl : class, IWizardControl<TWizard, TEngine, TEngineStage>, TWizard
        where TEngine : class, IWorkflowEngine<TEngineStage>
        where TEngineStage : struct
    {
        #region Interface Implementations

        public IEnumerable<IWizardStep<TWizard>> MajorSteps
        {
            get
            {
                // Filtered lazily on each enumeration, so every step's MajorStep is read each time
                // this is walked.
                return _wizardSteps.Where(wizardStep => wizardStep.IsMajorStep);
            }
        }

        public IEnumerable<IWizardStep<TWizard>> WizardSteps
        {
            get
            {
                return _wizardSteps;
            }
        }

        public IWizardStep<TWizard> CurrentStep
        {
            get
            {
                return _currentStep;
            }

            private set
            {
                // CurrentStepChanged is raised only when ChangeAndNotify returns true, so
                // assigning the same step again notifies no step.
                if (ChangeAndNotify(ref _currentStep, value, "CurrentStep"))
                {
                    CurrentStepChanged.Notify(this, new EventArgs < IWizardStep<TWizard>>(value));
                }
            }
        }

        public event EventHandler<EventArgs<IWizardStep<TWizard>>> CurrentStepChanged;

        public TEngine Engine
        {
            get;
            private set;
        }

        public void ChangeToStep(IWizardStep<TWizard> wizardStep)
        {
            Guard.ArgumentNotNull(wizardStep, "wizardStep");

            // Only the given step's major step is checked, not the step itself. A minor step with
            // no major-step callback makes this throw, either here or while MajorSteps is
            // enumerated.
            if (!MajorSteps.Contains(wizardStep.MajorStep))
            {
                throw new InvalidOperationException("Major step of provided step is not known");
            }

            CurrentStep = wizardStep;
        }

        /// <summary>
        /// Leaves no step current, so every step turns inactive and its commands stop.
        /// </summary>
        public virtual void Dispose()
        {
            CurrentStep = null;
        }

        #endregion

        #region Public API

        /// <summary>
        /// Can run only once, and steps added after this call never get InitializeWizard. Engine is
        /// assigned before the steps are initialized because each step reads it from this wizard.
        /// The cast gives null unless the concrete class is a TWizardControl.
        /// </summary>
        protected virtual void InitializeEngine(TEngine engine)
        {
            if (Engine != null)
            {
                throw new InvalidOperationException("Engine already initialized");
            }

            Engine = Guard.ArgumentNotNull(engine, "engine");

            _wizardSteps.Foreach(step => step.InitializeWizard(this as TWizardControl));
        }

        #endregion

        #region Common Stuff for Derived Classes

        protected TWizardStep AddWizardStep<TWizardStep>(TWizardStep wizardStep)
            where TWizardStep : WizardStepBase<TWizard, TWizardControl, TEngine, TEngineStage>
        {
            Guard.ArgumentNotNull(wizardStep, "wizardStep");

            _wizardSteps.Add(wizardStep);

            return wizardStep;
        }

        /// <summary>
        /// With no name given, the caller's member name is used, so a property setter can omit it.
        /// </summary>
        protected bool ChangeAndNotify<TField>(ref TField field, TField value, [CallerMemberName] string propertyName = null)
        {
            return PropertyChanged.ChangeAndNotify(ref field, value, this, propertyName);
        }

        protected void Notify(string propertyName)
        {
            PropertyChanged.Notify(this, propertyName);
        }

        protected void Notify<TProperty>(Expression<Func<TProperty>> property)
        {
            // The lambda body must be a member access such as () => Title; any other body fails
            // the cast.
            Notify(((MemberExpression)property.Body).Member.Name);
        }

        #endregion

        #region Private Stuff

        private IWizardStep<TWizard> _currentStep;
        private readonly List < WizardStepBase < TWizard, TWizardControl, TEngine, TEngineStage >> _wizardSteps = new List < WizardStepBase < TWizard, TWizardControl, TEngine, TEngineStage >> ();

        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
