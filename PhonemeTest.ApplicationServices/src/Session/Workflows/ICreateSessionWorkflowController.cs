/*
 * Lets the user edit a new session envelope and returns a bool as the outcome.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Session.Workflows
{
	using Norlebex.PhonemeTest.Domain.Session;

	public interface ICreateSessionWorkflowController
	{
		bool EditNewSession(ISessionEnvelope sessionEnvelope);
	}
}
