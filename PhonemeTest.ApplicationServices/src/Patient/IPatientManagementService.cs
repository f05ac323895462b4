/*
 * Keeps the patient list and the current patient, and offers a CurrentPatientChanged event for
 * changes to that selection. Create, edit, delete, import and export are exposed as bindable
 * commands. Direct methods cover importing or exporting by file path and adding a new patient.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
	using System;
	using System.Collections.ObjectModel;

	using Norlebex.Core;
	using Norlebex.Core.Presentation.Commands;
	using Norlebex.PhonemeTest.Domain.Session;

	public interface IPatientManagementService
	{
		event EventHandler<EventArgs<IPatient>> CurrentPatientChanged;

		IPatient CurrentPatient { get; set; }

		ObservableCollection<IPatient> Patients { get; }

		Command<IPatient> CreatePatientCommand { get; }

		Command<IPatient> EditPatientCommand { get; }

		Command<IPatient> DeletePatientCommand { get; }
		Command ImportPatientCommand { get; }
		Command<IPatient> ExportPatientCommand { get; }

		void ExportPatient(IPatient patient, string filePath);

		void ImportPatient(string filePath);

		void AddNewPatient(IPatient patient);
	}
}
