/*
 * Imports a patient, either directly or through a command that takes a string argument.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
	using Norlebex.Core.Presentation.Commands;

	public interface IPatientImportService
	{
		ICommand<string> ImportPatientCommand { get; }

		void ImportPatient();
	}
}
