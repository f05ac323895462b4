/*
 * Base for a wizard step that follows a workflow engine and the wizard's current step.
 * InitializeWizard binds the step once to its wizard and engine, subscribes to both, and syncs
 * with the engine's current stage. After that, engine stage changes go to
 * UpdateBasedOnCurrentStage, while CurrentStepChanged sets IsActive, which gates the commands
 * built by CreateIsActiveEnabledCommand.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public abstract class
        WizardStepBase<TWizard, TWizardControl, TWizardEngine, TEngineStage> : IWizardStep<TWizard>,
                                                                               INotifyPropertyChanged
        where TWizard : class, IWizard<TWizard>
        where TWizardControl : class, IWizardControl<TWizard, TWizardEngine, TEngineStage>, TWizard
        where TWizardEngine : class, IWorkflowEngine<TEngineStage>
        where TEngineStage : struct
    {
        #region Interface Implementations

        public abstract IWizardStep<TWizard> MajorStep { get; }

        protected abstract void UpdateBasedOnCurrentStage(TEngineStage currentStage);

        #endregion

        #region Public API

        /// <summary>
        /// The wizard must already have its Engine, as WizardBase.InitializeEngine ensures.
        /// Handlers are attached before the first UpdateBasedOnCurrentStage, so the step sees any
        /// current-step change that update causes and ends up active if it represents the current
        /// stage.
        /// </summary>
        public void InitializeWizard(TWizardControl wizardControl)
        {
            Guard.ArgumentNotNull(wizardControl, "wizardControl");

            if (Wizard != null)
            {
                throw new InvalidOperationException("Wizard already initialized");
            }

            Wizard = wizardControl;
            WizardControl = wizardControl;
            Engine = wizardControl.Engine;
            Wizard.CurrentStepChanged += OnWizardCurrentStepChanged;
            Engine.CurrentStageChanged += OnEngineCurrentStageChanged;

            OnWizardInitialized();

            UpdateBasedOnCurrentStage(Engine.CurrentStage);
        }

        #endregion

        #region Common Stuff for Derived Classes

        public TWizard Wizard
        {
            get;
            private set;
        }

        protected bool ChangeAndNotify<TField>(ref TField field, TField value, string propertyName)
        {
            return PropertyChanged.ChangeAndNotify(ref field, value, this, propertyName);
        }

        protected void Notify(string propertyName)
        {
            PropertyChanged.Notify(this, propertyName);
        }

        protected virtual void OnWizardInitialized()
        {
        }

        #endregion

        #region Interface Implementations

        public int MajorStepIndex
        {
            get
            {
                // One-based position of this step's major step among the wizard's major steps, or
                // 0 if it is not found. Example: major steps [S1, S2, S3] and a minor step under
                // S2 give 2. Needs InitializeWizard first, since Wizard is null before that.
                return Wizard.MajorSteps.ToList().IndexOf(MajorStep) + 1;
            }
        }

        public virtual bool IsMajorStep
        {
            get
            {
                // This is a reference comparison, since == on an interface type does not call
                // overloaded operators.
                return MajorStep == this;
            }
        }

        public virtual bool IsChildWizardStep
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsActive
        {
            get
            {
                return _isActive;
            }
        }

        #endregion

        #region Private/Protected Stuff

        private bool _isActive;

        protected event EventHandler IsActiveChanged;

        /// <summary>
        /// Execution is checked against IsActive again, so an inactive step ignores the command
        /// even if CanExecute is bypassed. Each call adds one IsActiveChanged handler that
        /// re-queries CanExecute when the step turns active or inactive.
        /// </summary>
        protected Command<TParam> CreateIsActiveEnabledCommand<TParam>(Action<TParam> executeAction)
        {
            Guard.ArgumentNotNull(executeAction, "executeAction");

            var isActiveEnabledCommand = new Command<TParam>(parameter =>
                {
                    if (IsActive)
                    {
                        executeAction(parameter);
                    }
                }, parameter => IsActive);

            IsActiveChanged += (s, e) => isActiveEnabledCommand.RaiseCanExecuteChanged();

            return isActiveEnabledCommand;
        }

        /// <summary>
        /// canExecuteAction is consulted only while the step is active, and Execute checks IsActive
        /// but not canExecuteAction.
        /// </summary>
        protected Command<TParam> CreateIsActiveEnabledCommand<TParam>(
            Action<TParam> executeAction,
            Func<TParam, bool> canExecuteAction)
        {
            Guard.ArgumentNotNull(executeAction, "executeAction");
            Guard.ArgumentNotNull(canExecuteAction, "canExecuteAction");

            var isActiveEnabledCommand = new Command<TParam>(
                parameter =>
                    {
                        if (IsActive)
                        {
                            executeAction(parameter);
                        }
                    },
                parameter => IsActive && canExecuteAction(parameter));

            IsActiveChanged += (s, e) => isActiveEnabledCommand.RaiseCanExecuteChanged();

            return isActiveEnabledCommand;
        }

        protected TWizardEngine Engine
        {
            get;
            private set;
        }


        protected TWizardControl WizardControl
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads Engine.CurrentStage because the event carries no stage.
        /// </summary>
        private void OnEngineCurrentStageChanged(object sender, EventArgs e)
        {
            UpdateBasedOnCurrentStage(Engine.CurrentStage);
        }

        /// <summary>
        /// A null step, as set by WizardBase.Dispose, makes every step inactive. IsActiveChanged
        /// fires only when ChangeAndNotify returns true, after the property notification.
        /// </summary>
        private void OnWizardCurrentStepChanged(object sender, EventArgs<IWizardStep<TWizard>> e)
        {
            if (ChangeAndNotify(ref _isActive, e.Data == this, "IsActive"))
            {
                IsActiveChanged.Notify(this, EventArgs.Empty);
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
