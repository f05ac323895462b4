/*
 * Runs the dialog step for a new patient and turns its outcome into a WorkflowResult. Initialize
 * stores the patient to edit and marks the workflow initialized. RunInternal, reached through the
 * base class's Run, then hands the patient to the controller and reports Successful or Canceled.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
    /// <summary>
    ///     The add patient workflow.
    /// </summary>
    public class AddPatientWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IAddPatientWorkflowController _controller;
        private IPatient _patient;

        /// <summary>
        ///     Initializes a new instance of the <see cref="AddPatientWorkflow" /> class.
        /// </summary>
        /// <param name="logService">The log service.</param>
        /// <param name="workflowRegistrationManagement">The workflow registration management.</param>
        /// <param name="controller">The controller.</param>
        public AddPatientWorkflow([LogServiceName] ILogService logService,
                                  IWorkflowRegistrationManagement workflowRegistrationManagement,
                                  IAddPatientWorkflowController controller)
            : base(logService, workflowRegistrationManagement)
        {
            _controller = Guard.ArgumentNotNull(controller, "controller");
        }

        /// <summary>
        ///     Initializes the specified patient.
        /// </summary>
        /// <param name="patient">The patient.</param>
        /// <returns></returns>
        public AddPatientWorkflow Initialize(IPatient patient)
        {
            // Returns the workflow itself so the call can be chained, as in
            // Initialize(patient).Run().
            _patient = patient;
            SetAsInitialized();
            return this;
        }

        /// <summary>
        ///     Run internal.
        /// </summary>
        /// <returns></returns>
        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with adding a new patient");

            bool success = _controller.EditNewPatient(_patient);

            // The outcomes by case are: success with a valid patient gives Successful, success
            // with an invalid patient throws, and no success gives Canceled whether or not the
            // patient is valid.
            if (!_patient.IsValid)
            {
                if (success)
                {
                    throw new InvalidOperationException("Model was not valid");
                }
            }

            if (!success)
            {
                LogService.DebugFormat("User canceled adding a new patient");
                // Nothing is stored here; the caller decides what to do with the patient from this
                // result.
                return WorkflowResult.Canceled;
            }

            LogService.DebugFormat("User wants to add the new patient");
            return WorkflowResult.Successful;
        }
    }
}
