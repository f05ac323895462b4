/*
 * Assembles the edit-configuration wizard from its three steps and links it to an engine. The
 * constructor registers the initializing, running and completed steps through AddWizardStep. It
 * keeps the returned steps in properties that each step reads back as its major step. Initialize
 * then attaches the engine, which EditConfigurationWorkflow supplies as itself.
 */
using System.ComponentModel;
using Norlebex.Core;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
    public class EditConfigurationWizard : WizardBase<IEditConfigurationWizard, IEditConfigurationWizardControl, IEditConfigurationWorkflowEngine, EditConfigurationEngineStage>, IEditConfigurationWizardControl
    {
        #region Constructors

        public EditConfigurationWizard(
                        InitializingStep initializingStep, 
                        CalibrationRunningStep calibrationRunningStep,
                        CalibrationCompletedStep calibrationCompletedStep)

        {
            Guard.ArgumentNotNull(initializingStep, "initializingStartVolumesStep");
            Guard.ArgumentNotNull(calibrationRunningStep, "CalibrationRunningStep");
            Guard.ArgumentNotNull(calibrationCompletedStep, "CalibrationCompletedStep");

            // Registration follows the order in which the engine moves through its stages:
            // Initializing, ConfigurationRunning, ConfigurationCompleted.
            InitializingStep = AddWizardStep(initializingStep);
            ConfigurationRunningStep = AddWizardStep(calibrationRunningStep);
            ConfigurationCompletedStep = AddWizardStep(calibrationCompletedStep);
        }

        public EditConfigurationWizard Initialize(IEditConfigurationWorkflowEngine workflowEngine)
        {
            InitializeEngine(workflowEngine);
            return this;
        }

        #endregion
        #region Public Properties

        public IInitializingStep InitializingStep { get; private set; }
        public IConfigurationRunningStep ConfigurationRunningStep { get; private set; }
        public IConfigurationCompletedStep ConfigurationCompletedStep { get; private set; }

        /// <summary>
        /// Passes the engine's Configurations view through unchanged for binding.
        /// </summary>
        public ICollectionView Configurations
        {
            get { return Engine.Configurations; }
        }
        #endregion
    }
}
