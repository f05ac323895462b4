namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

    /// <summary>
    /// Represents the step of the detection test wizard, that is used when determining the start volumes.
    /// </summary>
    public class InitializingStartVolumesStep : MajorWizardStepBase<IDetectionWizard, IDetectionWizardControl, IDetectionWorkflowEngine, DetectionEngineStage>, IInitializingStartVolumesStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InitializingStartVolumesStep"/> class.
        /// </summary>
        public InitializingStartVolumesStep()
            : base(DetectionEngineStage.InitializingStartVolumes)
        {
        }
    }
}
