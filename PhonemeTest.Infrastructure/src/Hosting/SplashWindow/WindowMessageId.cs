/*
 * Holds integer message identifiers for splash screen close, status text and progress.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow
{
    public static class WindowMessageId
    {
        public const int WM_SPLASH_SCREEN_CLOSE_TOKEN = 0x1972BFB3;
        public const int WM_SPLASH_SCREEN_STATUS_TEXT_TOKEN = 0x14C12DF7;
        public const int WM_SPLASH_SCREEN_PROGRESS_TOKEN = 0x2E896B7B;

        /// <summary>
        /// 0x4A matches the Win32 WM_COPYDATA message number.
        /// </summary>
        public const int WM_COPYDATA = 0x4A;
    }
}
