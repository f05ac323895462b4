/*
 * Asks the user to confirm deleting a session envelope and returns the answer as a bool.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Session.Workflows
{
	using Norlebex.PhonemeTest.Domain.Session;

	public interface IDeleteSessionWorkflowController
	{
		bool AskUserForDeleteConfirmation(ISessionEnvelope sessionEnvelope);
	}
}
