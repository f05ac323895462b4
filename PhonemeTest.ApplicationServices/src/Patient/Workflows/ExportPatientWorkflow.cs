/*
 * Exports the current patient of the patient management service to a file the user picks,
 * optionally anonymized. Initialize picks the start folder, which is the remembered
 * ApplicationExportPath when set and otherwise the passed path. RunInternal asks the controller
 * for a save path and stores that path's folder as the new export path. When the path contains
 * "anonymous", it blanks the contact details of the live current patient and replaces the last
 * name with one built from the birth date before exporting. A clone taken first restores those
 * fields in a finally block. A ".pptest" ending is added when the path lacks "pptest".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;


namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
    public class ExportPatientWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IExportPatientWorkflowController _controller;
        private readonly IPatientManagementService _patientManagementService;
        /// <summary>
        /// Start folder for the save dialog, chosen in Initialize.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// Suggested file name, passed to the controller unchanged.
        /// </summary>
        private string _fileName;
        private readonly IGlobalSettings _globalSettings;

        public ExportPatientWorkflow([LogServiceName] ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement, IPatientManagementService patientManagementService, IExportPatientWorkflowController controller, IGlobalSettings globalSettings)
            : base(logService, workflowRegistrationManagement)
        {
            _patientManagementService = patientManagementService.ArgumentNotNull("patientManagementService");
            _controller = controller.ArgumentNotNull("controller");
            _globalSettings = globalSettings.ArgumentNotNull("globalSettings");
        }

        public ExportPatientWorkflow Initialize(string filePath, string fileName)
        {
            // A null or empty remembered export path falls back to the path given by the caller.
            _filePath = string.IsNullOrEmpty(_globalSettings.ApplicationExportPath) ? filePath : _globalSettings.ApplicationExportPath;
            _fileName = fileName;

            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with exporting a patient");

            // A null or empty result means the user closed the dialog without choosing a file.
            string savePath = _controller.BrowseForExportingPatient(_filePath, _fileName);

            if (string.IsNullOrEmpty(savePath))
            {
                LogService.DebugFormat("User canceled exporting patient");
                return WorkflowResult.Canceled;
            }
            LogService.DebugFormat("User wants to export the selected patient");

            // Only the part before the last backslash is stored; for example
            // "C:\Exports\Doe-John.pptest" stores "C:\Exports". With no backslash (index -1), or
            // one only at index 0, the setting stays unchanged.
            int lastFolderIndex = savePath.LastIndexOf(@"\", StringComparison.Ordinal);

            if (lastFolderIndex > 0)
            {
                _globalSettings.ApplicationExportPath = savePath.Remove(lastFolderIndex);
            }

            // This clone is the only copy of the original details. The as-cast gives null when
            // Clone returns something that is not an IPatient.
            IPatient saveAg = _patientManagementService.CurrentPatient.Clone() as IPatient;

            // Without a clone the blanked fields could not be restored, so an anonymous export is
            // refused in that case. Contains is case-sensitive, so "Anonymous" does not trigger
            // anonymizing.
            if (((savePath).Contains("anonymous")) && (saveAg == null))
            {
                LogService.DebugFormat("Exporting patient failed.");
                return WorkflowResult.Canceled;
            }
            if (((savePath).Contains("anonymous")))
            {

                _patientManagementService.CurrentPatient.PersonalData.FirstName = string.Empty;
                _patientManagementService.CurrentPatient.PersonalData.Address1 = string.Empty;
                _patientManagementService.CurrentPatient.PersonalData.Address2 = string.Empty;
                _patientManagementService.CurrentPatient.PersonalData.City = string.Empty;
                _patientManagementService.CurrentPatient.PersonalData.Email = string.Empty;
                _patientManagementService.CurrentPatient.PersonalData.HomePhone = string.Empty;
                _patientManagementService.CurrentPatient.PersonalData.PostalCode = string.Empty;
                _patientManagementService.CurrentPatient.PersonalData.WorkPhone = string.Empty;

                // Example: a birth date of 1975-03-07 gives "Anonymized19750307", because D4 and
                // D2 pad the year, month and day with zeros.
                string anonymousName = string.Format(CultureInfo.InvariantCulture, "Anonymized{0:D4}{1:D2}{2:D2}", _patientManagementService.CurrentPatient.PersonalData.DateOfBirth.Year, _patientManagementService.CurrentPatient.PersonalData.DateOfBirth.Month,
                         _patientManagementService.CurrentPatient.PersonalData.DateOfBirth.Day);
                _patientManagementService.CurrentPatient.PersonalData.LastName = anonymousName;
                // The names are blanked by now, so the clone gives the "<LastName>-<FirstName>" that
                // the offered file name holds.
                savePath = savePath.Replace(saveAg.PersonalData.LastName + "-" + saveAg.PersonalData.FirstName, "Client");
            }
            // Any "pptest" anywhere in the path, even in a folder name, prevents the extension
            // from being added. Otherwise "C:\Exports\Client" becomes "C:\Exports\Client.pptest".
            if (!((savePath).Contains("pptest")))
            {
                LogService.DebugFormat("Add extension .pptest to export file name.", savePath);
                savePath += ".pptest";
            }
            LogService.DebugFormat("Export file name is {0}", savePath);
            try
            {
                // The live current patient is exported, so in the anonymous case the blanked
                // fields and the generated last name are what get written.
                _patientManagementService.ExportPatient(_patientManagementService.CurrentPatient, savePath);
            }
            finally
            {
                // This checks the possibly extended path. Appending ".pptest" cannot remove
                // "anonymous", so the details blanked above are always written back here, also
                // when the export fails.
                if (((savePath).Contains("anonymous")) && (saveAg != null))
                {
                    _patientManagementService.CurrentPatient.PersonalData.FirstName = saveAg.PersonalData.FirstName;
                    _patientManagementService.CurrentPatient.PersonalData.Address1 = saveAg.PersonalData.Address1;
                    _patientManagementService.CurrentPatient.PersonalData.Address2 = saveAg.PersonalData.Address2;
                    _patientManagementService.CurrentPatient.PersonalData.City = saveAg.PersonalData.City;
                    _patientManagementService.CurrentPatient.PersonalData.Email = saveAg.PersonalData.Email;
                    _patientManagementService.CurrentPatient.PersonalData.HomePhone = saveAg.PersonalData.HomePhone;
                    _patientManagementService.CurrentPatient.PersonalData.PostalCode = saveAg.PersonalData.PostalCode;
                    _patientManagementService.CurrentPatient.PersonalData.WorkPhone = saveAg.PersonalData.WorkPhone;
                    _patientManagementService.CurrentPatient.PersonalData.LastName = saveAg.PersonalData.LastName;
                }
            }

            // Successful is reached only when ExportPatient did not throw; an exception propagates
            // after the finally block has restored the details.
            return WorkflowResult.Successful;
        }
    }
}
