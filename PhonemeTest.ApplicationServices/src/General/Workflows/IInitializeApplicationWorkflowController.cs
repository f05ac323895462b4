namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
	/// <summary>
	/// This provides all application entry points.
	/// </summary>
	public interface IInitializeApplicationWorkflowController
	{
		/// <summary>
		/// Shows the first views once the application has started.
		/// </summary>
		void ShowInitialViews();
	}
}
