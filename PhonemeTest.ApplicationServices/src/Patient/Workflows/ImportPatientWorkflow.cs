/*
 * Imports a patient from a file the user chooses, through the patient management service.
 * Initialize sets the start folder of the open dialog from the remembered ApplicationExportPath,
 * the same setting that export uses, and falls back to the passed path. RunInternal asks the
 * controller for a file, imports it, and stores its folder as the new export path after a
 * successful import. Two model framework exceptions are shown to the user and end as Canceled,
 * while any other exception propagates.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.ModelFramework;
using Norlebex.ModelFramework.Services.Exceptions;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows
{
    public class ImportPatientWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IImportPatientWorkflowController _controller;
        private readonly IPatientManagementService _patientManagementService;
        private readonly IExceptionHandlingWorkflowController _exceptionHandlingWorkflowController;
        private readonly IGlobalSettings _globalSettings;
        /// <summary>
        /// Start folder for the open dialog, chosen in Initialize.
        /// </summary>
        private string _filePath;

        public ImportPatientWorkflow([LogServiceName] ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement, IPatientManagementService patientManagementService, IImportPatientWorkflowController controller, IExceptionHandlingWorkflowController exceptionHandlingWorkflowController, IGlobalSettings globalSettings)
            : base(logService, workflowRegistrationManagement)
        {
            _patientManagementService = patientManagementService.ArgumentNotNull("patientManagementService");
            _controller = controller.ArgumentNotNull("controller");
            _exceptionHandlingWorkflowController = exceptionHandlingWorkflowController.ArgumentNotNull("exceptionHandlingWorkflowController");
            _globalSettings = globalSettings.ArgumentNotNull("globalSettings");
        }

        public ImportPatientWorkflow Initialize(string filePath) 
        {
            _filePath = string.IsNullOrEmpty(_globalSettings.ApplicationExportPath) ? filePath : _globalSettings.ApplicationExportPath;

            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with importing a patient");

            // A null or empty path means the user closed the dialog without choosing a file.
            var filePath = _controller.BrowseForImportingPatient(_filePath);

            if (string.IsNullOrEmpty(filePath))
            {
                LogService.DebugFormat("User canceled importing patient");
                return WorkflowResult.Canceled;
            }
            try
            {
                LogService.DebugFormat("User wants to import the selected patient");
                _patientManagementService.ImportPatient(filePath);

                // The folder is remembered only after ImportPatient returns, so a failed import
                // leaves the stored path as it was. For example "D:\Data\p.pptest" stores
                // "D:\Data", and a path without a backslash past index 0 changes nothing.
                int lastFolderIndex = filePath.LastIndexOf(@"\", StringComparison.Ordinal);
                if (lastFolderIndex > 0)
                {
                    _globalSettings.ApplicationExportPath = filePath.Remove(lastFolderIndex);
                }
            }
            catch (ModelFrameworkFittingAppTooOldException ex)
            {
                _exceptionHandlingWorkflowController.ShowMessage(ex);
                return WorkflowResult.Canceled;
            }
            catch (ModelFrameworkDeserializationException ex)
            {
                _exceptionHandlingWorkflowController.ShowMessage(ex);
                return WorkflowResult.Canceled;
            }

            return WorkflowResult.Successful;
        }
    }
}
