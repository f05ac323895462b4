/*
 * Shows a plain informational message in an OK dialog, using the same sequence as exception
 * reporting: guard flag, second screen off, empty overlay, dialog, overlay hidden, flag released.
 * Both overloads treat their text arguments as translation keys; the one-argument form uses a
 * fixed translated title.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.UserInterface.Window;

namespace Norlebex.PhonemeTest.UserInterface.General.Workflows
{
    internal class MessageDisplayWorkflowController : IMessageDisplayWorkflowController
    {
        private readonly IWindowService _windowService;
        private readonly ITranslationManager _translationManager;
        private readonly IViewsController _viewsController;
        private readonly ISecondScreenInfoService _secondScreenInfoService;
        /// <summary>
        /// While true, every ShowMessage call returns immediately, so a message requested during
        /// another dialog call is lost, not deferred.
        /// </summary>
        private bool _isMessageDialogActive;

        public MessageDisplayWorkflowController(IWindowService windowService, IViewsController viewsController,
            ISecondScreenInfoService secondScreenInfoService, ITranslationManager translationManager)
        {
            _windowService = Guard.ArgumentNotNull(windowService, "windowService");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _secondScreenInfoService = Guard.ArgumentNotNull(secondScreenInfoService, "secondScreenInfoService");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
        }

        /// <summary>
        /// The message is passed to Translate as a key, so callers supply a key rather than display
        /// text.
        /// </summary>
        public void ShowMessage(string message)
        {
            if (_isMessageDialogActive){
                return;
            }

            _isMessageDialogActive = true;

            // The second screen is switched off here and stays off after the dialog closes.
            _secondScreenInfoService.Info.IsSecondScreenShown = false;
            _viewsController.ShowOverlay(OverlayType.Empty);
            _windowService.ShowSimpleDialog(_translationManager.Translate("PhonemeTest.UserInterface.General.Workflows.MessageTitle"),
                _translationManager.Translate(message), DialogWindowButton.Ok);
            _viewsController.HideOverlay();

            _isMessageDialogActive = false;
        }

        /// <summary>
        /// Same as the single-argument overload, except that the title is also a translation key
        /// supplied by the caller.
        /// </summary>
        public void ShowMessage(string title, string message)
        {
            if (_isMessageDialogActive){
                return;
            }
            _isMessageDialogActive = true;

            _secondScreenInfoService.Info.IsSecondScreenShown = false;
            _viewsController.ShowOverlay(OverlayType.Empty);
            _windowService.ShowSimpleDialog(_translationManager.Translate(title), _translationManager.Translate(message), DialogWindowButton.Ok);
            _viewsController.HideOverlay();

            _isMessageDialogActive = false;
        }
    }
}
