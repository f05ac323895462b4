/*
 * Shows a message to the user, with or without a separate title.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
	public interface IMessageDisplayWorkflowController
	{
		void ShowMessage(string message);

		void ShowMessage(string title, string message);
	}
}
