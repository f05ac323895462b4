/*
 * Asks the user to confirm deleting a patient and returns the answer as a bool.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
	using Norlebex.PhonemeTest.Domain.Session;

	public interface IDeletePatientWorkflowController
	{
		bool AskUserForDeleteConfirmation(IPatient patient);
	}
}
