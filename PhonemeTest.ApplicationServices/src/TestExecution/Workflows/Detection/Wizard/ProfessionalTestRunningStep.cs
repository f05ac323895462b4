namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using System.Windows.Input;

    using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

    /// <summary>
    /// Represents the step of the detection test wizard, that is used when running the professional detection test.
    /// </summary>
    public class ProfessionalTestRunningStep : MajorWizardStepBase<IDetectionWizard, IDetectionWizardControl, IDetectionWorkflowEngine, DetectionEngineStage>, IProfessionalTestRunningStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfessionalTestRunningStep"/> class.
        /// </summary>
        public ProfessionalTestRunningStep()
            : base(DetectionEngineStage.ProfessionalTestRunning)
        {
        }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        public ICommand FinishCommand { get; private set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Invoked when the wizard is initialized.
        /// </summary>
        protected override void OnWizardInitialized()
        {
            // The commands are read from the wizard here rather than in the constructor, because
            // the Wizard reference is only used once wizard initialization has run.
            base.OnWizardInitialized();

            // This step reuses the wizard's own finish and cancel commands instead of creating its
            // own, so both buttons behave exactly as they do on the wizard.
            this.FinishCommand = this.Wizard.FinishCommand;
            this.CancelCommand = this.Wizard.CancelCommand;
        }
    }
}
