/*
 * Runs the yes/no dialogs for shutting down and for aborting a test. Both methods follow the same
 * order: show an empty overlay over the views, show a dialog with translated title and explanation
 * texts, hide the overlay, and return true only when the answer is Yes.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.UserInterface.Window;

namespace Norlebex.PhonemeTest.UserInterface.General.Workflows
{
    public class ApplicationExitWorkflowController : IApplicationExitWorkflowController
    {
        private readonly IWindowService _windowService;
        private readonly ITranslationManager _translationManager;
        private readonly IViewsController _viewsController;

        public ApplicationExitWorkflowController(IWindowService windowService, IViewsController viewsController, ITranslationManager translationManager)
        {
            _windowService = Guard.ArgumentNotNull(windowService, "windowService");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
        }

        public bool ShowUserInteractionDialogShutdownApplication()
        {
            // The overlay stays up only for the duration of the dialog call and is hidden again
            // before the result is evaluated.
            _viewsController.ShowOverlay(OverlayType.Empty);
            var result = _windowService.ShowSimpleDialog(
                _translationManager.Translate("PhonemeTest.Launcher.Shutdown.NotAllowed.Title"),
                _translationManager.Translate("PhonemeTest.Launcher.Shutdown.NotAllowed.Explanation"),
                DialogWindowButton.YesNo);
            _viewsController.HideOverlay();
            // A null dialog result counts as No, like any other value that is not Yes.
            return result != null && result == DialogWindowResult.Yes;
        }

        public bool ShowUserInteractionDialogAbortTest()
        {
            _viewsController.ShowOverlay(OverlayType.Empty);
            var result = _windowService.ShowSimpleDialog(
                _translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.NotAllowedAbortTestTitle"),
                _translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.NotAllowedAbortTestExplanation"),
                DialogWindowButton.YesNo);
            _viewsController.HideOverlay();
            return result != null && result == DialogWindowResult.Yes;
        }
    }
}
