/*
 * Workflow that shows an exception to the user through its controller and then reports success.
 * Initialize stores the exception and marks the workflow initialized, and it must be called before
 * Run.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;

namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
    public class ExceptionHandlingWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IExceptionHandlingWorkflowController _controller;
        private Exception _exception;

        public ExceptionHandlingWorkflow(
            [LogServiceName] ILogService logService,
            IWorkflowRegistrationManagement workflowRegistrationManagement,
            IExceptionHandlingWorkflowController controller)
            : base(logService, workflowRegistrationManagement)
        {
            _controller = Guard.ArgumentNotNull(controller, "controller");
        }

        public ExceptionHandlingWorkflow Initialize(Exception exception)
        {
            // May be null, for example when an unhandled thread exception object was not an
            // Exception; it is passed to the controller unchanged.
            _exception = exception;
            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with handling an exception");

            _controller.ShowMessage(_exception);

            LogService.DebugFormat("Exception message closed.");
            // Successful is returned once the controller's ShowMessage returns, whatever happened
            // in it.
            return WorkflowResult.Successful;
        }
    }
}
