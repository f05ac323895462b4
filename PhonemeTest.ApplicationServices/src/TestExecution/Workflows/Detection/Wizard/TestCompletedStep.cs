namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using System.Windows.Input;

    using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

    /// <summary>
    /// Represents the step of the detection test wizard, that is used when the detection test is completed.
    /// </summary>
    public class TestCompletedStep : MajorWizardStepBase<IDetectionWizard, IDetectionWizardControl, IDetectionWorkflowEngine, DetectionEngineStage>, ITestCompletedStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestCompletedStep"/> class.
        /// </summary>
        public TestCompletedStep()
            : base(DetectionEngineStage.TestCompleted)
        {
            // Both buttons call the engine's Cancel, so once the test is completed, finishing
            // leaves it exactly as cancelling does.
            this.CancelCommand = this.CreateIsActiveEnabledCommand<object>(Cancel);
            this.FinishCommand = this.CreateIsActiveEnabledCommand<object>(Cancel);
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        public ICommand FinishCommand { get; private set; }

        private void Cancel(object parameter)
        {
            this.Engine.Cancel();
        }
    }
}
