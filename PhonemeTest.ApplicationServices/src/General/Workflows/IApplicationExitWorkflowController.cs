namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
	/// <summary>
	/// Asks the user to confirm closing the application, and aborting a running test before
	/// closing.
	/// </summary>
	public interface IApplicationExitWorkflowController
	{
		/// <summary>
		/// Userinteraction about the decision to shut down application.
		/// </summary>
		/// <returns>true if application shutdown confirmed.</returns>
		bool ShowUserInteractionDialogShutdownApplication();

		/// <summary>
		/// Userinteraction about the decision to abort test and shut down.
		/// </summary>
		/// <returns>true if abort/cancelling of test confirmed.</returns>
		bool ShowUserInteractionDialogAbortTest();
	}
}
