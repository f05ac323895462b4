/*
 * Reports an exception to the user in a translated OK dialog, with the second screen switched off
 * and an empty overlay over the views while the dialog is shown. Both public methods run the same
 * sequence: take the shared guard flag, hide the second screen, build the text, show the overlay,
 * show the dialog, hide the overlay, then release the flag. They differ only in what fills the
 * middle argument of the translated message: the inner exception's message or a translated info
 * string.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.UserInterface.Window;

namespace Norlebex.PhonemeTest.UserInterface.General.Workflows
{
    internal class ExceptionHandlingWorkflowController : IExceptionHandlingWorkflowController
    {
        private readonly IWindowService _windowService;
        private readonly ITranslationManager _translationManager;
        private readonly IViewsController _viewsController;
        private readonly ISecondScreenInfoService _secondScreenInfoService;
        /// <summary>
        /// Set for the span of one dialog call; while it is true, any further call to either method
        /// returns at once, so a second report is dropped rather than queued.
        /// </summary>
        private bool _isMessageDialogActive;

        public ExceptionHandlingWorkflowController(IWindowService windowService, IViewsController viewsController,
            ISecondScreenInfoService secondScreenInfoService, ITranslationManager translationManager)
        {
            // All four services are required; each is passed through Guard.ArgumentNotNull before
            // being stored.
            _windowService = Guard.ArgumentNotNull(windowService, "windowService");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _secondScreenInfoService = Guard.ArgumentNotNull(secondScreenInfoService, "secondScreenInfoService");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
        }

        public void ShowMessage(Exception exception)
        {
            if (_isMessageDialogActive)
            {
                return;
            }
            _isMessageDialogActive = true;

            // The second screen is turned off before the dialog appears and is not turned back on
            // by this class.
            _secondScreenInfoService.Info.IsSecondScreenShown = false;
            var message = _translationManager.Translate("PhonemeTest.UserInterface.General.Workflows.ExceptionMessage");
            // A null exception still produces a dialog: the outer message becomes "???" and the
            // inner one empty. A non-null exception with no inner exception also gets an empty
            // inner message.
            var exceptionMessage = exception != null ? exception.Message : "???";
            var exceptionInnerMessage = exception != null && exception.InnerException != null
                ? exception.InnerException.Message
                : string.Empty;
            _viewsController.ShowOverlay(OverlayType.Empty);
            // The translated message acts as the format template, taking the inner message as its
            // first argument and the outer message as its second; the overlay is hidden only after
            // this call returns.
            _windowService.ShowSimpleDialog(
                _translationManager.Translate("PhonemeTest.UserInterface.General.Workflows.ExceptionTitle"),
                Format.Invariant(message, exceptionInnerMessage, exceptionMessage), DialogWindowButton.Ok);
            _viewsController.HideOverlay();

            _isMessageDialogActive = false;
        }

        public void ShowMessageWithInfo(Exception exception, string info)
        {
            if (_isMessageDialogActive)
            {
                return;
            }
            _isMessageDialogActive = true;

            _secondScreenInfoService.Info.IsSecondScreenShown = false;
            var message = _translationManager.Translate("PhonemeTest.UserInterface.General.Workflows.ExceptionMessage");
            var exceptionMessage = exception != null ? exception.Message : "???";
            // Here info is a translation key, and its translated text takes the place that the
            // inner exception's message has in ShowMessage; the inner exception itself is not
            // shown.
            var exceptionInfo = _translationManager.Translate(info);
            _viewsController.ShowOverlay(OverlayType.Empty);
            _windowService.ShowSimpleDialog(
                _translationManager.Translate("PhonemeTest.UserInterface.General.Workflows.ExceptionTitle"),
                Format.Invariant(message, exceptionInfo, exceptionMessage), DialogWindowButton.Ok);
            _viewsController.HideOverlay();

            _isMessageDialogActive = false;
        }
    }
}
