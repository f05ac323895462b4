/*
 * Wizard steps for the distinction workflow, each tied through its base constructor to one
 * DistinctionEngineStage and exposing ICommand properties that forward straight to the
 * IDistinctionWorkflowEngine. Apart from a listening flag, the steps keep no workflow state; every
 * action (start training or test, cancel, finish, speed changes, switching to test) is a call on
 * the engine. The two running steps refresh their sequence-info binding on Update, hook the
 * engine's SequenceStopped event, and call FinishSequence when a sequence stops while the step is
 * active.
 */
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using System;
using System.Windows.Input;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
    /// <summary>
    /// Step for the InitializingSequences stage; it adds no commands, so it carries only what the
    /// base class provides for that stage.
    /// </summary>
    public class InitializingSequencesStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, IInitializingSequencesStep
    {
        public InitializingSequencesStep()
            : base(DistinctionEngineStage.InitializingSequences)
        { }
    }

    public class SequencesReadyStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, ISequencesReadyStep
    {

        public SequencesReadyStep()
            : base(DistinctionEngineStage.SequencesReady)
        {
            // Finish is wrapped in a plain Command, unlike the two start commands, which are built
            // with CreateIsActiveEnabledCommand.
            FinishCommand = new Command(Finish);
            StartTrainingCommand = CreateIsActiveEnabledCommand<object>(StartTraining);
            StartTestCommand = CreateIsActiveEnabledCommand<object>(StartTest);
        }

        public ICommand FinishCommand { get; private set; }
        public ICommand StartTrainingCommand { get; private set; }
        public ICommand StartTestCommand { get; private set; }

        private void Finish(object parameter)
        {
            Engine.Finish();
        }
      
        private void StartTraining(object parameter)
        {
            Engine.StartTraining();
        }

        private void StartTest(object parameter)
        {
            Engine.StartTest();
        }
    }

    public class TestCompletedStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, ITestCompletedStep
    {
        public TestCompletedStep()
            : base(DistinctionEngineStage.TestCompleted)
        {
            CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
        }

        public ICommand CancelCommand { get; private set; }

        private void Cancel(object parameter)
        {
            Engine.Cancel();
        }
    }

    public class TestRunningStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, ITestRunningStep
    {
        /// <summary>
        /// True while OnSequenceStopped is attached to Engine.SequenceStopped; it stops repeated
        /// Update calls from attaching the handler a second time.
        /// </summary>
        private bool _isListening;

        public TestRunningStep()
            : base(DistinctionEngineStage.TestRunning)
        {
            CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
        }

        /// <summary>
        /// The base update runs on every call, but the rest happens only when this step represents
        /// the current stage. It raises a change for DistinctionSequenceInfo so bindings re-read
        /// the engine, and it attaches the stop handler once. For example, three Update calls while
        /// current give three notifications but one subscription.
        /// </summary>
        protected override void Update(bool isRepresentingCurrentStage)
        {
            base.Update(isRepresentingCurrentStage);
            if (!isRepresentingCurrentStage)
            {
                return;
            }
            Notify("DistinctionSequenceInfo");

            if (!_isListening)
            {
                Engine.SequenceStopped += OnSequenceStopped;
                _isListening = true;
            }
        }

        public ICommand CancelCommand { get; private set; }
        /// <summary>
        /// Reads through to the engine on each access, so the Notify in Update is what makes bound
        /// views pick up new values.
        /// </summary>
        public IDistinctionSequenceInfo DistinctionSequenceInfo { get { return Engine.SequenceInfo; } }

        private void Cancel(object parameter)
        {
            Engine.Cancel();
        }

        /// <summary>
        /// While the step is not active, the event is ignored and the handler stays attached. When
        /// active, it detaches first, so a SequenceStopped raised during FinishSequence does not
        /// come back here. It then clears the flag so the next Update as current stage attaches
        /// again.
        /// </summary>
        private void OnSequenceStopped(object sender, EventArgs e)
        {
            if (IsActive)
            {
                Engine.SequenceStopped -= OnSequenceStopped;
                Engine.FinishSequence();
                _isListening = false;
            }
        }
    }

    public class TrainingCompletedStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, ITrainingCompletedStep
    {
        public TrainingCompletedStep()
            : base(DistinctionEngineStage.TrainingCompleted)
        {
            CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
            StartTrainingCommand = CreateIsActiveEnabledCommand<object>(StartTraining);
            StartTestCommand = CreateIsActiveEnabledCommand<object>(StartTest);
        }
        
        /// <summary>
        /// Points the major step at the wizard's TrainingCompletedStep instead of what the base
        /// class would return.
        /// </summary>
        public override IWizardStep<IDistinctionWizard> MajorStep
        {
            get { return Wizard.TrainingCompletedStep; }
        }

        public ICommand CancelCommand { get; private set; }

        public ICommand StartTrainingCommand { get; private set; }
        public ICommand StartTestCommand { get; private set; }

        private void Cancel(object parameter)
        {
            Engine.Cancel();
        }

        private void StartTraining(object parameter)
        {
            Engine.StartTraining();
        }

        private void StartTest(object parameter)
        {
            Engine.StartTest();
        }
    }

    public class TrainingRunningStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, ITrainingRunningStep
    {
        /// <summary>
        /// Same role as in TestRunningStep: it keeps OnSequenceStopped from being attached more
        /// than once.
        /// </summary>
        private bool _isListening;

        public TrainingRunningStep()
            : base(DistinctionEngineStage.TrainingRunning)
        {
            CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
            SwitchToTestCommand = CreateIsActiveEnabledCommand<object>(SwitchToTest);
            IncreaseSpeedCommand = CreateIsActiveEnabledCommand<object>(IncreaseSpeed);
            DecreaseSpeedCommand = CreateIsActiveEnabledCommand<object>(DecreaseSpeed);

        }

        /// <summary>
        /// Mirrors TestRunningStep.Update, but notifies under the name SequenceInfo to match this
        /// class's property.
        /// </summary>
        protected override void Update(bool isRepresentingCurrentStage)
        {
            base.Update(isRepresentingCurrentStage);
            if (!isRepresentingCurrentStage)
            {
                return;
            }

            Notify("SequenceInfo");

            if (!_isListening)
            {
                Engine.SequenceStopped += OnSequenceStopped;
                _isListening = true;
            }
        }

        public ICommand CancelCommand { get; private set; }
        public ICommand SwitchToTestCommand { get; private set; }
        public ICommand IncreaseSpeedCommand { get; private set; }
        public ICommand DecreaseSpeedCommand { get; private set; }

        public IDistinctionSequenceInfo SequenceInfo { get { return Engine.SequenceInfo; } }

        private void Cancel(object parameter)
        {
            Engine.Cancel();
        }

        /// <summary>
        /// Calls SwitchToTestReady on the engine rather than StartTest, which the ready and
        /// completed steps use.
        /// </summary>
        private void SwitchToTest(object parameter)
        {
            Engine.SwitchToTestReady();
        }

        private void IncreaseSpeed(object parameter)
        {
            Engine.IncreaseSpeed();
        }

        private void DecreaseSpeed(object parameter)
        {
            Engine.DecreaseSpeed();
        }

        /// <summary>
        /// Same detach-then-finish sequence as TestRunningStep: only an active step detaches,
        /// finishes the sequence and resets the flag.
        /// </summary>
        private void OnSequenceStopped(object sender, EventArgs e)
        {
            if (IsActive)
            {
                Engine.SequenceStopped -= OnSequenceStopped;
                Engine.FinishSequence();
                _isListening = false;
            }
        }
    }
}
