using System.IO;
using Microsoft.Win32;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Norlebex.PhonemeTest.UserInterface.Window;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Workflows
{
    /// <summary>
    /// The class responsible for calls to workflows related to the Patient management
    /// </summary>
    public class PatientManagementWorkflowsController : IDeletePatientWorkflowController, IExportPatientWorkflowController, IImportPatientWorkflowController, IAddPatientWorkflowController, IEditPatientWorkflowController
    {
        private readonly IWindowService _windowService;
        private readonly ITranslationManager _translationManager;
        private readonly IViewsController _viewsController;
        private readonly IContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatientManagementWorkflowsController"/> class.
        /// </summary>        
        public PatientManagementWorkflowsController(IWindowService windowService, IViewsController viewsController, ITranslationManager translationManager, IContainer container)
        {            
            _windowService = Guard.ArgumentNotNull(windowService, "windowService");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
            _container = Guard.ArgumentNotNull(container, "container");
        }

        /// <summary>
        /// Lets the user fill in the new patient in the patient dialog.
        /// </summary>
        /// <returns>True when the user saved the patient, false when he cancelled</returns>
        public bool EditNewPatient(IPatient patient)
        {
            var viewModel = _container.Resolve<EditPatientViewModel>();
            viewModel.IsNewPatient = true;
            return ShowEditPatientDialog(viewModel, patient);
        }

        /// <summary>
        /// Lets the user change the given patient (the workflow's copy) in the patient dialog.
        /// </summary>
        /// <returns>True when the user saved the changes, false when he cancelled</returns>
        public bool EditPatient(IPatient patient)
        {
            return ShowEditPatientDialog(_container.Resolve<EditPatientViewModel>(), patient);
        }

        /// <summary>
        /// Shows the patient view in a modal dialog. Save and Cancel only close the dialog here:
        /// the calling workflow stores the patient, so the view model's own saving is replaced.
        /// </summary>
        private bool ShowEditPatientDialog(EditPatientViewModel viewModel, IPatient patient)
        {
            var window = _windowService.CreateDialogWindow();
            viewModel.SaveCommand = new Command(x => window.CloseCommand.Execute(DialogWindowResult.Ok), x => patient.IsValid);
            viewModel.CancelCommand = new Command(x => window.CloseCommand.Execute(DialogWindowResult.Cancel));
            viewModel.Patient = patient;

            window.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            window.ResizeMode = System.Windows.ResizeMode.NoResize;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar = false;
            window.Content = new EditPatientView(viewModel);

            _viewsController.ShowOverlay(OverlayType.Empty);
            var dialogResult = window.ShowDialog();
            _viewsController.HideOverlay();
            return dialogResult == DialogWindowResult.Ok;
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
            _viewsController.ShowOverlay(OverlayType.Empty);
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
