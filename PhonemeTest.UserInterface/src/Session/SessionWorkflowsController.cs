/*
 * Carries out the user-facing steps of session workflows. It picks an export file with a save
 * dialog and confirms session creation or deletion through translated simple dialogs. Both
 * confirmations share one helper. That helper builds title and message from translation keys
 * derived from the workflow name. It fills the message with the session's creation date and its
 * hearing aid or an unaided label. It dims the screen with an empty overlay while the dialog is
 * open.
 */
namespace Norlebex.PhonemeTest.UserInterface.Session
{
    using System.Globalization;
    using System.IO;

    using Microsoft.Win32;

    using Norlebex.Core;
    using Norlebex.Core.Presentation.Localization;
    using Norlebex.PhonemeTest.ApplicationServices.Session.Workflows;
    using Norlebex.PhonemeTest.ApplicationServices.Views;
    using Norlebex.PhonemeTest.Domain.Session;
    using Norlebex.PhonemeTest.UserInterface.Window;

    public class SessionWorkflowsController :
        ICreateSessionWorkflowController,
        IDeleteSessionWorkflowController,
        ISaveSessionWorkflowController,
        ILoadSessionWorkflowController,
        IExportSessionWorkflowController
    {
        private readonly IWindowService _windowService;
        private readonly ITranslationManager _translationManager;
        private readonly IViewsController _viewsController;

        public SessionWorkflowsController(
            IWindowService windowService,
            IViewsController viewsController,
            ITranslationManager translationManager)
        {
            _windowService = Guard.ArgumentNotNull(windowService, "windowService");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
        }

        // Implements IExportSessionWorkflowController
        public string BrowseForExportingSession(string filePath, string fileName)
        {
            // When a path is given but does not exist, only its first character is passed to
            // Directory.Exists: if that succeeds the whole path is created, otherwise the dialog
            // opens with no initial directory.
            if (!string.IsNullOrEmpty(filePath) && !Directory.Exists(filePath))
            {
                if (Directory.Exists(filePath.Substring(0, 1)))
                {
                    // The filepath exists only partially
                    Directory.CreateDirectory(filePath);
                }
                else
                {
                    filePath = string.Empty;
                }
            }

            // CSV is listed before XML in the filter. With OverwritePrompt off, choosing an
            // existing file brings up no confirmation.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = @"Export files (*.csv)|*.csv|Public Data XML (*.xml)|*.xml",
                OverwritePrompt = false,
                InitialDirectory = filePath,
                FileName = fileName,
            };

            var result = saveFileDialog.ShowDialog();
            // Cancelling the dialog yields false, and the method then returns null instead of a
            // file name.
            if (result.Value)
            {
                return saveFileDialog.FileName;
            }

            return null;
        }


        // Implements ICreateSessionWorkflowController
        public bool EditNewSession(ISessionEnvelope sessionEnvelope)
        {
            // Only an Ok result counts as acceptance; Cancel or any other result gives false.
            return ShowSessionDialog("NewSession", sessionEnvelope, DialogWindowButton.OkCancel) == DialogWindowResult.Ok;
        }

        // Implements IDeleteSessionWorkflowController
        public bool AskUserForDeleteConfirmation(ISessionEnvelope sessionEnvelope)
        {
            // Only Yes confirms the deletion; No or any other result gives false.
            return ShowSessionDialog("DeleteSession", sessionEnvelope, DialogWindowButton.YesNo) == DialogWindowResult.Yes;
        }

        private DialogWindowResult? ShowSessionDialog(string workflowName, ISessionEnvelope sessionEnvelope, DialogWindowButton buttons)
        {
            // For "NewSession" the key is
            // "PhonemeTest.UserInterface.PatientManagement.Workflows.NewSession.Confirmation"; the
            // translated text is then used as a format string with {0} for the date and {1} for
            // the hearing aid.
            var message = _translationManager.Translate("PhonemeTest.UserInterface.PatientManagement.Workflows." + workflowName + ".Confirmation");

            // The overlay is shown before the dialog and hidden after it returns, so the two calls
            // bracket the dialog.
            _viewsController.ShowOverlay(OverlayType.Empty);
           
            var confirmationResult = _windowService.ShowSimpleDialog(
                _translationManager.Translate("PhonemeTest.UserInterface.PatientManagement.Workflows." + workflowName + ".Title"),
                Format.Invariant(
                    message,
                    Format.ToInvariantString(sessionEnvelope.CreationDate, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                    sessionEnvelope.Session.TestConditions.IsAided
                        ? sessionEnvelope.Session.TestConditions.HearingAid
                        : _translationManager.Translate("PhonemeTest.UserInterface.Wizard.TestConditions.Unaided")),
                buttons);

            _viewsController.HideOverlay();
            return confirmationResult;
        }
    }
}
