/*
 * Lets the user edit an existing patient and returns a bool as the outcome.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
	using Norlebex.PhonemeTest.Domain.Session;

	public interface IEditPatientWorkflowController
	{
		bool EditPatient(IPatient patient);
	}
}
