/*
 * Holds what an about overlay shows: the internal-installation flag and application version are
 * copied once from the environment at construction, and the settings object is exposed as given.
 * Running CloseCommand asks the views controller to hide the overlay.
 */
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Norlebex.Core;


namespace Norlebex.PhonemeTest.UserInterface.About
{
    public class AboutViewModel
    {
        private readonly IViewsController _viewsController;

        public AboutViewModel(IViewsController viewsController, IUserInterfaceSettings userInterfaceSettings, IEnvironment environment)
        {
            // The environment is checked but not kept; only its two values are read here, so the
            // view model does not follow later changes to it.
            Guard.ArgumentNotNull(environment, "environment");

            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            UserInterfaceSettings = Guard.ArgumentNotNull(userInterfaceSettings, "userInterfaceSettings");

            IsInternalInstallation = environment.IsInternalInstallation;

            ApplicationVersion = environment.ApplicationVersion;

            CloseCommand = new Command(CloseCommandExecute);
        }

        /// <summary>
        /// The command parameter is ignored.
        /// </summary>
        private void CloseCommandExecute(object obj)
        {
            _viewsController.HideOverlay();
        }

        public bool IsInternalInstallation { get; private set; }

        public IUserInterfaceSettings UserInterfaceSettings { get; private set; }

        public Command CloseCommand { get; private set; }

        public string ApplicationVersion { get; private set; }

        public int NoahModuleId { get; private set; }
    }
}
