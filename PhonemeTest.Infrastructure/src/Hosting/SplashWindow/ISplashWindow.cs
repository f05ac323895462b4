/*
 * Splash window contract: show a status message with a percentage, then close.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow
{
    public interface ISplashWindow
    {
        void DisplayStatusMessage(string statusMessage, int percentage);

        void Close();
    }
}
