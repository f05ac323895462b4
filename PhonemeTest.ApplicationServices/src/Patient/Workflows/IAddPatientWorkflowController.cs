/*
 * Lets the user edit a newly created patient and returns a bool as the outcome.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
	using Norlebex.PhonemeTest.Domain.Session;

	public interface IAddPatientWorkflowController
	{
		bool EditNewPatient(IPatient patient);
	}
}
