using System;
using Norlebex.Core.Presentation.Windows;
using System.Runtime.InteropServices;
using Norlebex.PhonemeTest.Infrastructure.Win32;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : ChromeWindow
    {
        private const uint CloseCommand = WindowMessageId.WM_SPLASH_SCREEN_CLOSE_TOKEN;
        private const uint SetTextCommand = WindowMessageId.WM_SPLASH_SCREEN_STATUS_TEXT_TOKEN;
        private const uint SetProgressCommand = WindowMessageId.WM_SPLASH_SCREEN_PROGRESS_TOKEN;

        public SplashWindow()
        {
            InitializeComponent();
        }

        #region Win32 MessageHandling

        /// <summary>
        /// Handles WM_COPYDATA (0x4a) commands identified by dwData; text and progress are
        /// acknowledged but not shown.
        /// </summary>
        public IntPtr HandleSplashMessages(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WindowMessageId.WM_COPYDATA && lParam != IntPtr.Zero)
            {
                var copyDataStruct = (COPYDATASTRUCT) Marshal.PtrToStructure(lParam, typeof (COPYDATASTRUCT));
                var dwData = (uint) copyDataStruct.dwData.ToInt64();
                switch (dwData)
                {
                    case CloseCommand:
                        Close();
                        handled = true;
                        return IntPtr.Zero;
                    case SetTextCommand:
                        handled = true;
                        return IntPtr.Zero;
                    case SetProgressCommand:
                        handled = true;
                        return IntPtr.Zero;
                }
            }

            handled = false;
            return IntPtr.Zero;
        }

        #endregion
    }
}
