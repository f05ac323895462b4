using System.IO;
using Microsoft.Win32;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.Window;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Workflows
{
    /// <summary>
    /// The class responsible for calls to workflows related to the Patient management
    /// </summary>
    public class PatientManagementWorkflowsController : IDeletePatientWorkflowController, IExportPatientWorkflowController, IImportPatientWorkflowController
    {
        private readonly IWindowService _windowService;
        private readonly ITranslationManager _translationManager;
        private readonly IViewsController _viewsController;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatientManagementWorkflowsController"/> class.
        /// </summary>        
        public PatientManagementWorkflowsController(IWindowService windowService, IViewsController viewsController, ITranslationManager translationManager)
        {            
            _windowService = Guard.ArgumentNotNull(windowService, "windowService");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
        }

        /// <summary>
        /// Asks the user for confirmation before actually deleting the patient.
        /// </summary>
        /// <param name="patient">The patient being deleted</param>
        /// <returns>
        /// A value indicating whether to proceed with the deletion
        /// </returns>
        public bool AskUserForDeleteConfirmation(IPatient patient)
        {
            // The translated text is a format string that takes first name then last name.
            var translation = _translationManager.Translate("PhonemeTest.UserInterface.PatientManagement.Workflows.DeletePatient.Confirmation");
            // An overlay is shown while the modal dialog is open and hidden again right after.
            _viewsController.ShowOverlay(OverlayType.InputSearchDlg);
            var dialogResult = _windowService.ShowSimpleDialog(_translationManager.Translate("PhonemeTest.UserInterface.PatientManagement.Workflows.DeletePatient.Title"),
                                            Format.Invariant(translation, patient.PersonalData.FirstName, patient.PersonalData.LastName),
                                            DialogWindowButton.YesNo);
            _viewsController.HideOverlay();
            return dialogResult == DialogWindowResult.Yes;
        }

        public string BrowseForExportingPatient(string filePath, string fileName)
        {
            // select a non existing path
            if (filePath != null && !Directory.Exists(filePath))
            {
                // Existing root
                if (filePath.Length >= 3 && Directory.Exists(filePath.Substring(0, 3)))
                {
                    Directory.CreateDirectory(filePath);
                }
                    // non existing root
                else
                {
                    filePath = string.Empty;
                }
            }

            var sfd = new SaveFileDialog
            {
                Filter = "Export files anonymous (*.anonymous_pptest)|*.anonymous_pptest|Export files named (*.pptest)|*.pptest",
                OverwritePrompt = false,
                InitialDirectory = filePath,
                FileName = fileName
            };
            // Overwriting is not prompted, so an existing file name is returned as is.
            return sfd.ShowDialog().Value ? sfd.FileName : null;
        }

        /// <summary>
        /// Opens a browser for selecting an export file for importing a patient
        /// </summary>
        /// <param name="filePath">The default file path to use</param>
        /// <returns>
        /// The selected file or <see langword="null"/> if the user cancelled the browse 
        /// </returns>
        public string BrowseForImportingPatient(string filePath)
        {
            // A missing folder is not created on import; the dialog just opens in its default
            // location.
            if (filePath != null && !Directory.Exists(filePath))
            {
                filePath = string.Empty;
            }

            OpenFileDialog ofd = new OpenFileDialog
            {
                Filter = "Export files (*.pptest)|*.pptest;*.anonymous_pptest",
                InitialDirectory = filePath,
            };
            return ofd.ShowDialog() == true ? ofd.FileName : null;
        }
    }
}
