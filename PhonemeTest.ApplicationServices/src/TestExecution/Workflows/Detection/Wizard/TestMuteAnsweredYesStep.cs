namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using System.Windows.Input;

    using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

    /// <summary>
    /// Represents the step of the detection test wizard, that is used when the test is mute (no phoneme has been detected) and the user answered, that he has heard a signal.
    /// </summary>
    public class TestMuteAnsweredYesStep : MajorWizardStepBase<IDetectionWizard, IDetectionWizardControl, IDetectionWorkflowEngine, DetectionEngineStage>, ITestMuteAnsweredYesStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestMuteAnsweredYesStep"/> class.
        /// </summary>
        public TestMuteAnsweredYesStep()
            : base(DetectionEngineStage.TestMuteAnsweredYes)
        {
            // Cancel and finish both call Finish on the engine, so leaving this step by either
            // button completes the test rather than cancelling it.
            this.CancelCommand = this.CreateIsActiveEnabledCommand<object>(Finish);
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
        /// The command parameter is not used; every call ends the test the same way.
        /// </summary>
        private void Finish(object parameter)
        {
            this.Engine.Finish();
        }
    }
}
