namespace Norlebex.PhonemeTest.ApplicationServices.Session.Workflows
{
	/// <summary>
	/// User interaction of the workflow that saves a session; it asks the user nothing.
	/// </summary>
	public interface ISaveSessionWorkflowController
	{
	}
}
