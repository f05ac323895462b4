/*
 * Wizard step tied to the ConfigurationCompleted engine stage; it adds no behaviour beyond
 * reporting the wizard's ConfigurationCompletedStep as its major step.
 */
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
    public class CalibrationCompletedStep : MinorWizardStepBase<IEditConfigurationWizard, IEditConfigurationWizardControl, IEditConfigurationWorkflowEngine, EditConfigurationEngineStage>, IConfigurationCompletedStep
    {
        #region Constructors

        public CalibrationCompletedStep() : base(EditConfigurationEngineStage.ConfigurationCompleted)
        {
        }
        #endregion

        #region Overrides of MinorWizardStepBase

        /// <summary>
        /// Resolved through the Wizard property each time it is read, so it reflects the step the
        /// wizard registered.
        /// </summary>
        public override IWizardStep<IEditConfigurationWizard> MajorStep
        {
            get { return Wizard.ConfigurationCompletedStep; }
        }

        #endregion
    }
}
