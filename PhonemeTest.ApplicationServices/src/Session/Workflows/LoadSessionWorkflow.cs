/*
 * Stores the patient passed to Initialize and marks the workflow as initialized; when run, it only
 * logs a debug message and reports success.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Domain.Session;


namespace Norlebex.PhonemeTest.ApplicationServices.Session.Workflows
{
    public class LoadSessionWorkflow : WorkflowBase<WorkflowResult>
    {
        private IPatient _patient;

        public LoadSessionWorkflow([LogServiceNameAttribute] ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement) : base(logService, workflowRegistrationManagement)
        {
        }

        /// <summary>
        /// The patient is stored exactly as given, with no null check.
        /// </summary>
        public LoadSessionWorkflow Initialize(IPatient patient)
        {
            _patient = patient;

            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with loading an existing session");

            return WorkflowResult.Successful;
        }
    }
}
