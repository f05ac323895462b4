/*
 * Workflow that decides whether the application may exit, optionally after asking the user.
 * Initialize must be called before Run; it stores whether a confirmation dialog is needed and
 * marks the workflow initialized. The result is Successful to exit and Canceled to stay, which
 * ApplicationExitService turns into allowing or refusing the close.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;

namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
    public class ApplicationExitWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IApplicationExitWorkflowController _controller;
        private bool _isUserReactionRequired;

        public ApplicationExitWorkflow(
            [LogServiceName] ILogService logService,
            IWorkflowRegistrationManagement workflowRegistrationManagement,
            IApplicationExitWorkflowController controller)
            : base(logService, workflowRegistrationManagement)
        {
            _controller = Guard.ArgumentNotNull(controller, "controller");
        }

        public ApplicationExitWorkflow Initialize(bool isUserReactionRequired)
        {
            // Returns itself so the call can be chained with Run, as in Initialize(false).Run().
            _isUserReactionRequired = isUserReactionRequired;

            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with application exit");

            // When false, as ApplicationExitService passes it, no dialog is shown and the result
            // is always Successful.
            if (_isUserReactionRequired)
            {
                //Show UserInteraction dialog to Confirm or Reject Close by User Interaction
                bool closeConfirmed = _controller.ShowUserInteractionDialogShutdownApplication();

                if (closeConfirmed)
                {
                    LogService.DebugFormat("User wants to exit the application.");
                    return WorkflowResult.Successful;
                }

                LogService.DebugFormat("User wants to NOT exit the application.");
                // Rejecting in the dialog maps to Canceled, which callers treat as keeping the
                // application open.
                return WorkflowResult.Canceled;
            }

            LogService.DebugFormat("Exit the application without user interaction.");
            return WorkflowResult.Successful;
        }
    }
}
