/*
 * Workflow that asks its controller to show the application's initial views and always reports
 * Successful. Both initialization services create it and run it.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;

namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
    public sealed class InitializeApplicationWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IInitializeApplicationWorkflowController _controller;

        public InitializeApplicationWorkflow(
            [LogServiceName] ILogService logService,
            IWorkflowRegistrationManagement workflowRegistrationManagement,
            IInitializeApplicationWorkflowController controller)
            : base(logService, workflowRegistrationManagement)
        {
            _controller = Guard.ArgumentNotNull(controller, "controller");

            // Marked initialized in the constructor because there is no Initialize method, so Run
            // can be called right after creation.
            SetAsInitialized();
        }

        protected override WorkflowResult RunInternal()
        {
            _controller.ShowInitialViews();
            return WorkflowResult.Successful;
        }
    }
}
