/*
 * Lets the user choose where to export a session from a suggested path and file name.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Session.Workflows
{
	public interface IExportSessionWorkflowController
	{
		string BrowseForExportingSession(string filePath, string fileName);
	}
}
