namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using System.Windows.Input;

    using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

    /// <summary>
    /// Represents the step of the detection test wizard, that is used when the test engine is stopping.
    /// </summary>
    public class TestAbortingStep : MajorWizardStepBase<IDetectionWizard, IDetectionWizardControl, IDetectionWorkflowEngine, DetectionEngineStage>, ITestAbortingStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestAbortingStep"/> class.
        /// </summary>
        public TestAbortingStep()
            : base(DetectionEngineStage.TestAborting)
        {
            // Unlike the mute-answered step, cancel and finish here map to two different engine
            // calls.
            this.CancelCommand = this.CreateIsActiveEnabledCommand<object>(Cancel);
            this.FinishCommand = this.CreateIsActiveEnabledCommand<object>(Finish);
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        public ICommand FinishCommand { get; private set; }

        /// <summary>
        /// Lets the user cancel while the engine is still aborting.
        /// </summary>
        private void Cancel(object parameter)
        {
            this.Engine.Cancel();
        }

        /// <summary>
        /// Lets the user finish while the engine is still aborting, instead of cancelling.
        /// </summary>
        private void Finish(object parameter)
        {
            this.Engine.Finish();
        }
    }
}
