/*
 * Prepares the application when it runs without Noah. Unlike the Noah variant, it chooses no
 * patient or session; it only logs and runs the workflow that shows the initial views. The
 * installation flag is accepted only to satisfy the shared interface.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;

namespace Norlebex.PhonemeTest.ApplicationServices.General
{
    internal class StandaloneApplicationInitializationService : IApplicationInitialization
    {
        private readonly IWorkflowFactory _workflowFactory;
        private readonly ILogService _logService;

        public StandaloneApplicationInitializationService(
            [LogServiceName] ILogService logService,
            IWorkflowFactory workflowFactory)
        {
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        public virtual void Initialize(bool isFirstInitializationAfterInstallation)
        {
            _logService.Info("Start initialization");

            // The workflow marks itself initialized in its constructor, so Run can follow
            // CreateWorkflow directly.
            var initializeApplicationWorkflow = _workflowFactory.CreateWorkflow<InitializeApplicationWorkflow>();
            initializeApplicationWorkflow.Run();

            _logService.Info("Initialization finished");
        }
    }
}
