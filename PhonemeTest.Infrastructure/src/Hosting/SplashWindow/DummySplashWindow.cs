/*
 * Both methods are empty, so status messages and close requests have no effect.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow
{
    public class DummySplashWindow : ISplashWindow
    {
        public void DisplayStatusMessage(string statusMessage, int percentage)
        {
        }

        public void Close()
        {
        }
    }
}
