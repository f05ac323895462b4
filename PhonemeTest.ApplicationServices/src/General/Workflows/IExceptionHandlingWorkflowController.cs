/*
 * Shows an exception to the user, either on its own or together with extra informational text.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
	using System;

	public interface IExceptionHandlingWorkflowController
	{
		void ShowMessage(Exception exception);

		void ShowMessageWithInfo(Exception exception, string info);
	}
}
