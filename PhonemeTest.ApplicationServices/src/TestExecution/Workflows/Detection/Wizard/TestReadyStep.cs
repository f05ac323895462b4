namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using System.Windows.Input;

    using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

    /// <summary>
    /// Represents the step of the detection test wizard, that is used when the test is ready to begin.
    /// </summary>
    public class TestReadyStep : MinorWizardStepBase<IDetectionWizard, IDetectionWizardControl, IDetectionWorkflowEngine, DetectionEngineStage>, ITestReadyStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestReadyStep"/> class.
        /// </summary>
        public TestReadyStep()
            : base(DetectionEngineStage.TestReady)
        {
            // Finish is wired to Cancel, so finishing before the test has started leaves the test
            // the same way cancelling does.
            this.CancelCommand = this.CreateIsActiveEnabledCommand<object>(this.Cancel);
            this.StartTestCommand = this.CreateIsActiveEnabledCommand<object>(this.StartTest);
            this.FinishCommand = this.CreateIsActiveEnabledCommand<object>(this.Cancel);
        }

        /// <summary>
        /// Gets the major step.
        /// </summary>
        /// <value>The major step.</value>
        public override IWizardStep<IDetectionWizard> MajorStep
        {
            // This minor step reports the wizard's TestReadyStep as its major step, so it is
            // grouped under that step.
            get { return this.Wizard.TestReadyStep; }
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the start test command.
        /// </summary>
        public ICommand StartTestCommand { get; private set; }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        public ICommand FinishCommand { get; private set; }

        private void Cancel(object parameter)
        {
            this.Engine.Cancel();
        }

        /// <summary>
        /// The parameter is ignored; the test is started through the engine.
        /// </summary>
        private void StartTest(object parameter)
        {
            this.Engine.StartTest();
        }
    }
}
