/*
 * Asks the user, through the injected controller, whether the session in the envelope given to
 * Initialize should be deleted, and turns the answer into the workflow result. A refusal gives
 * Canceled and consent gives Successful. The workflow does not modify the session itself.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Domain.Session;


namespace Norlebex.PhonemeTest.ApplicationServices.Session.Workflows
{
    public class DeleteSessionWorkflow : WorkflowBase<WorkflowResult>
    {
        private ISessionEnvelope _sessionEnvelope;
        private readonly IDeleteSessionWorkflowController _controller;

		public DeleteSessionWorkflow([LogServiceNameAttribute] ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement,
			IDeleteSessionWorkflowController controller) : base(logService, workflowRegistrationManagement)
        {
            _controller = Guard.ArgumentNotNull(controller, "controller");
        }

        /// <summary>
        /// Must be called before running; the envelope passes through the null guard and is kept
        /// for the confirmation prompt.
        /// </summary>
        public DeleteSessionWorkflow Initialize(ISessionEnvelope sessionEnvelope)
        {
            _sessionEnvelope = Guard.ArgumentNotNull(sessionEnvelope, "sessionEnvelope");

            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with deleting a session");

            // False from the controller means the user declined.
            bool exec = _controller.AskUserForDeleteConfirmation(_sessionEnvelope);

            if (!exec)
            {
                LogService.DebugFormat("User canceled deleting session");
                return WorkflowResult.Canceled;
            }

            LogService.DebugFormat("User wants to delete the session");

            return WorkflowResult.Successful;
        }
    }
}
