/*
 * Lets the user choose a file to import, starting from the given path, and returns the chosen
 * path.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
	public interface IImportPatientWorkflowController
	{
		string BrowseForImportingPatient(string filePath);
	}
}
