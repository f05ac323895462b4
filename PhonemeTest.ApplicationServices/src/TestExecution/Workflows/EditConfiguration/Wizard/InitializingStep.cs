/*
 * Wizard step for the Initializing engine stage, which the engine leaves immediately for
 * ConfigurationRunning; it only reports the wizard's InitializingStep as its major step.
 */
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
    public class InitializingStep : MinorWizardStepBase<IEditConfigurationWizard, IEditConfigurationWizardControl, IEditConfigurationWorkflowEngine, EditConfigurationEngineStage>, IInitializingStep
    {
        #region Constructors

        public InitializingStep()
            : base(EditConfigurationEngineStage.Initializing)
        {
            
        }

        #endregion

        #region Overrides of MinorWizardStepBase

        /// <summary>
        /// Looked up through Wizard on each read rather than stored by the step.
        /// </summary>
        public override IWizardStep<IEditConfigurationWizard> MajorStep
        {
            get { return Wizard.InitializingStep; }
        }

        #endregion
    }
}
