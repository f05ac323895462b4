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
        private const uint CloseCommand = 426950579;
        private const uint SetTextCommand = 348204535;
        private const uint SetProgressCommand = 780757883;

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
            if (msg == 0x4a && lParam != IntPtr.Zero)
            {
                var copyDataStruct = (COPYDATASTRUCT) Marshal.PtrToStructure(lParam, typeof (COPYDATASTRUCT));
                var dwData = (uint) copyDataStruct.dwData;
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
