/*
 * Lets the user choose an export location from a suggested path and file name, and returns the
 * chosen path.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
	public interface IExportPatientWorkflowController
	{
		string BrowseForExportingPatient(string filePath, string fileName);
	}
}
