/*
 * View model whose single close command hides the current overlay through the views controller
 * that the constructor requires.
 */
namespace Norlebex.PhonemeTest.UserInterface.Session
{
    using Norlebex.Core;
    using Norlebex.Core.Presentation.Commands;
    using Norlebex.PhonemeTest.ApplicationServices.Views;

    public class SessionQuitNotAllowedViewModel
    {
        private readonly IViewsController _viewsController;

        public SessionQuitNotAllowedViewModel(IViewsController viewsController)
        {
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            this.CloseCommand = new Command(this.CloseCommandExecute);
        }

        private void CloseCommandExecute(object obj)
        {
            // The command parameter is ignored.
            _viewsController.HideOverlay();
        }

        public Command CloseCommand { get; private set; }

    }
}
