/*
 * Asks the user, through the controller, to confirm deleting the patient given to Initialize, and
 * reports the answer as a workflow result; nothing is removed here, so the caller acts on
 * Successful. Initialize stores the patient, calls SetAsInitialized and returns the instance so
 * the call can be chained.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
    public class DeletePatientWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IDeletePatientWorkflowController _controller;
        private IPatient _patient;

        public DeletePatientWorkflow([LogServiceName] ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement, IDeletePatientWorkflowController controller)
            : base(logService, workflowRegistrationManagement)
        {
            _controller = controller.ArgumentNotNull("controller");
        }

        public DeletePatientWorkflow Initialize(IPatient patient)
        {
            _patient = patient;

            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with deleting a patient");
            // A false answer ends the workflow as Canceled, and only a true answer leads to
            // Successful.
            bool confirmationResult = _controller.AskUserForDeleteConfirmation(_patient);
            if (!confirmationResult)
            {
                LogService.DebugFormat("User canceled deleting patient");
                return WorkflowResult.Canceled;
            }
            LogService.DebugFormat("User wants to delete the patient");

            return WorkflowResult.Successful;
        }
    }
}
