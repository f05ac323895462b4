/*
 * Lets the user edit a copy of a patient and writes the edited personal data back only when the
 * controller reports the edit as confirmed. Initialize stores the patient and marks the workflow
 * initialized. RunInternal clones the patient and hands the clone to the controller. It then
 * cancels, throws for a confirmed but invalid model, or copies PersonalData over. Working on a
 * clone keeps the original untouched when the user cancels.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
    public class EditPatientWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IEditPatientWorkflowController _controller;
        private IPatient _patient;

        public EditPatientWorkflow([LogServiceName] ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement, IEditPatientWorkflowController controller)
            : base(logService, workflowRegistrationManagement)
        {
            _controller = controller.ArgumentNotNull("controller");
        }

        public EditPatientWorkflow Initialize(IPatient patient)
        {
            _patient = patient;

            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with editing a patient");
           
            // The patient number and GUID string are set on the clone explicitly, so the edited
            // PersonalData that later replaces the original's carries the original identity.
            var patient = (IPatient)_patient.Clone();
            patient.PersonalData.PatientNumber = _patient.PersonalData.PatientNumber;
            patient.PersonalData.GuidString = _patient.PersonalData.GuidString;

            bool editResult = _controller.EditPatient(patient);

            // Validity is checked on the edited copy, not the original. A confirmed edit of an
            // invalid model throws instead of saving.
            if (!patient.IsValid)
            {
                if (editResult)
                {
                    throw new InvalidOperationException("Model is not valid");
                }
            }

            if (!editResult)
            {
                LogService.DebugFormat("User canceled editing a patient");
                return WorkflowResult.Canceled;
            }

            LogService.DebugFormat("User wants to save the edited patient");
            // The whole PersonalData object of the clone is assigned, not single fields, so every
            // edited field reaches the original at once.
            _patient.PersonalData = patient.PersonalData;

            return WorkflowResult.Successful;
        }
    }
}
