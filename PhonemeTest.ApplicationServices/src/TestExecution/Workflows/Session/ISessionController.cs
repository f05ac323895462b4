/*
 * Switches between the session overview, session management and session results screens.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    public interface ISessionController
    {
        void ShowOverviewScreen(ISessionWizard wizard);

        void ShowSessionManagement();

        void ShowSessionResults();
    }
}
