/*
 * Runs the edit-configuration wizard over the engine stages inherited from the base class, then
 * turns the outcome into saving or reloading the configuration set. Initialize must supply the
 * suggested file path and name before the run. RunInternal creates a wizard bound to this instance
 * and keeps the controller's edit screen open while the engine runs; afterwards it asks the
 * controller for a save location. Only a successful engine result followed by a non-empty save
 * path returns Successful. Every other path reloads the configuration set and returns Canceled.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard;
using Norlebex.PhonemeTest.ApplicationServices.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration
{
    public class EditConfigurationWorkflow : EditConfigurationWorkflowEngine
    {
        #region Private Fields

        private readonly IWizardFactory _wizardFactory;
        private readonly IEditConfigurationWorkflowController _controller;
        private readonly ISessionTemplateConfigurationService _sessionTemplateConfigurationService;

        /// <summary>
        /// Suggested folder and file name for the save dialog, set by Initialize and passed on
        /// unchanged; either may be null.
        /// </summary>
        private string _filePath;
        private string _fileName;

        #endregion
        #region Constructors

        public EditConfigurationWorkflow(ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService, ISessionTemplateConfigurationService sessionTemplateConfigurationService,[LogServiceName] ILogService logService, IWorkflowWithBackgroundTaskContext workflowWithBackgroundTaskContext, IWizardFactory wizardFactory, IEditConfigurationWorkflowController controller)
            : base(sessionTemplateConfigurationSelectionService, sessionTemplateConfigurationService, logService, workflowWithBackgroundTaskContext, EditConfigurationEngineStage.Initializing)
        {
            _wizardFactory = Guard.ArgumentNotNull(wizardFactory, "wizardFactory");
            _controller = Guard.ArgumentNotNull(controller, "controller");
            _sessionTemplateConfigurationService = Guard.ArgumentNotNull(sessionTemplateConfigurationService, "sessionTemplateConfigurationService");
        }

        #endregion

        /// <summary>
        /// Stores the save-dialog defaults and marks the base as initialized, returning this so the
        /// call can be chained after construction.
        /// </summary>
        public EditConfigurationWorkflow Initialize(string filePath, string fileName)
        {
            _filePath = filePath;
            _fileName = fileName;
            base.SetAsInitialized();
            return this;
        }
        

        #region Protected Methods

        protected override WorkflowResult RunInternal()
        {
            base.LogService.DebugFormat("Workflow deals with edit the test configuration");

            WorkflowResult workflowResult;

            // The wizard is initialized with this workflow as its engine, so its steps' commands
            // call back into the inherited Cancel, Save, Delete and Clone methods.
            EditConfigurationWizard wizard = _wizardFactory.CreateWizard<EditConfigurationWizard>().Initialize(this);

            // The screen object returned by the controller is disposed as soon as RunEngine
            // returns, before the save location is asked for.
            using(_controller.CreateEditConfigurationScreen(wizard))
            {
                workflowResult = RunEngine();
            }

            if (workflowResult == WorkflowResult.Successful)
            {
                string savingPath = _controller.BrowseForSavingConfiguration(_filePath, _fileName);
                // A null or empty path from the browse call counts as cancelling the save, so
                // nothing is written and the configuration set is loaded again, as on the cancel
                // path below.
                if (string.IsNullOrEmpty(savingPath))
                {
                    base.LogService.DebugFormat("User canceled saving the test configuration");
                    _sessionTemplateConfigurationService.LoadConfigurationSet();
                    return WorkflowResult.Canceled;
                }
                else
                {
                    base.LogService.DebugFormat("User wants to save the test configuration");    
                    _sessionTemplateConfigurationService.SaveCurrentConfigurationSet(savingPath);
                    return WorkflowResult.Successful;
                }
                
            }
            base.LogService.DebugFormat("User canceled editing the test configuration");
            _sessionTemplateConfigurationService.LoadConfigurationSet();
            return WorkflowResult.Canceled;
        }

        #endregion
    }
}
