/*
 * Lets the user pick a saved test configuration and loads it. Initialize stores a starting path
 * and file name; RunInternal then passes them to the controller's browse call, loads the chosen
 * set through the configuration service and refreshes the selection service. An empty choice ends
 * the run as Canceled with nothing loaded.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.LoadConfiguration
{
    public class LoadConfigurationWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly ILoadConfigurationWorkflowController _controller;
        private readonly ISessionTemplateConfigurationService _sessionTemplateConfigurationService;
        private readonly ISessionTemplateConfigurationSelectionService _sessionTemplateConfigurationSelectionService;

        /// <summary>
        /// Set only by Initialize and passed unchanged to the browse call; both stay null if
        /// Initialize is given null.
        /// </summary>
        private string _filePath;
        private string _fileName;

        public LoadConfigurationWorkflow(
            ISessionTemplateConfigurationService sessionTemplateConfigurationService,
            ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService,
            [LogServiceName]ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement,
                                   ILoadConfigurationWorkflowController controller)
            : base(logService, workflowRegistrationManagement)
        {
            _controller = Guard.ArgumentNotNull(controller, "controller");
            _sessionTemplateConfigurationService = Guard.ArgumentNotNull(sessionTemplateConfigurationService, "sessionTemplateConfigurationService");
            _sessionTemplateConfigurationSelectionService = Guard.ArgumentNotNull(sessionTemplateConfigurationSelectionService, "sessionTemplateConfigurationSelectionService");
        }
        /// <summary>
        /// Must be called before running. It records the location and marks the workflow
        /// initialized through SetAsInitialized, and it returns this so creation and initialization
        /// can be chained.
        /// </summary>
        public LoadConfigurationWorkflow Initialize(string filePath, string fileName)
        {
            _filePath = filePath;
            _fileName = fileName;

            SetAsInitialized();
            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with load the test configuration");

            var result = _controller.BrowseForLoadingConfiguration(_filePath, _fileName);

            // A null or empty path from the controller counts as the user backing out, so neither
            // service is called.
            if (string.IsNullOrEmpty(result))
            {
                LogService.DebugFormat("User canceled saving the test configuration");
                return WorkflowResult.Canceled;
            }

            LogService.DebugFormat("User wants to load the test configuration");
            _sessionTemplateConfigurationService.LoadConfigurationSet(result);

            // Runs after the load so that the selection service refreshes against the set just
            // loaded.
            _sessionTemplateConfigurationSelectionService.RefreshConfigurations();

            return WorkflowResult.Successful;
        }
    }
}
