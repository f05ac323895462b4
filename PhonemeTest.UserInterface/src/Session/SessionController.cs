/*
 * Routes session navigation requests to the views controller. The overview screen receives the
 * session wizard, while session management and results are chosen only by view type.
 */
namespace Norlebex.PhonemeTest.UserInterface.Session
{
    using Norlebex.Core;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;
    using Norlebex.PhonemeTest.ApplicationServices.Views;

    public class SessionController : ISessionController
    {
        private readonly IViewsController _viewsController;

        public SessionController(IViewsController viewsController)
        {
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
        }

        // Implements ISessionController
        public void ShowOverviewScreen(ISessionWizard wizard)
        {
            _viewsController.ShowTestOverview(wizard);
        }

        public void ShowSessionManagement()
        {
            _viewsController.ShowView(ViewType.SessionManagament);
        }

        public void ShowSessionResults()
        {
            _viewsController.ShowView(ViewType.TestResults);
        }
    }
}
