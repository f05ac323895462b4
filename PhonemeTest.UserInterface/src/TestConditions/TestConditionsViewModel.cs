/*
 * Backs a test conditions form for a freshly created session. Construction remembers the current
 * session, creates and activates a new one, and exposes that new session's test conditions for
 * editing. Start reuses the session service's own command. Cancel restores the remembered session
 * and hides the overlay.
 */
namespace Norlebex.PhonemeTest.UserInterface.TestConditions
{
    using Norlebex.Core;
    using Norlebex.Core.Presentation.Commands;
    using Norlebex.PhonemeTest.ApplicationServices.Session;
    using Norlebex.PhonemeTest.ApplicationServices.Views;
    using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
    using Norlebex.PhonemeTest.Domain.Session;

    public class TestConditionsViewModel
    {
        private readonly ISessionManagementService _sessionManagementService;
        private readonly IViewsController _viewsController;
        private readonly ISessionEnvelope _previousSelectedSession;

        public TestConditionsViewModel(IViewsController viewsController, ISessionManagementService sessionManagementService)
        {
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");

            StartCommand = _sessionManagementService.CreateAndStartSessionCommand;
            CancelCommand = new Command(this.CancelCommandExecute);

            // This must be read before CreateAndActivateSession, which replaces CurrentSession;
            // capturing it afterwards would remember the new session instead.
            _previousSelectedSession = sessionManagementService.CurrentSession;
            sessionManagementService.CreateAndActivateSession();
            this.TestConditions = sessionManagementService.CurrentSession.Session.TestConditions;
        }

        private void CancelCommandExecute(object obj)
        {
            // Cancel does not remove the new session here. It only switches CurrentSession back to
            // whatever it was at construction, including null.
            _sessionManagementService.CurrentSession = _previousSelectedSession;
            _viewsController.HideOverlay();
        }

        public ITestConditions TestConditions { get; private set; }
        public Command StartCommand { get; private set; }
        public Command CancelCommand { get; private set; }
    }
}
