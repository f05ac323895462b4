/*
 * Lets a chrome window switch between a full-screen layout and its earlier placement whenever
 * IsFullScreen changes, and shapes maximizing by answering WM_GETMINMAXINFO. Turning the property
 * on stores the current WindowState and window rectangle in two fields, then moves the window over
 * the full bounds of a chosen screen. Turning it off either fits the window to that screen's
 * working area or puts back the stored state and rectangle. The screen is picked from the first
 * two entries of ScreenInfo.AllScreens by comparing them with the screen under the window's
 * top-level ancestor, and the same IsFullScreen flag decides whether a maximized window may cover
 * the whole monitor or only its work area.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Norlebex.Core.Presentation.Win32;
using Norlebex.Core.Presentation.Windows;

namespace Norlebex.PhonemeTest.Library.Presentation.Common
{
    public class FullScreenChromeWindow : ChromeWindow
    {
        /// <summary>
        /// State and rectangle captured when full screen is switched on; they are read back only
        /// when it is switched off and the window is not to stay maximized.
        /// </summary>
        private WindowState _restoreWindowState;
        private NativeMethods.RECT _restoreSize;
        /// <summary>
        /// The change callback casts the target to FullScreenChromeWindow, so the property only
        /// works on instances of this class; the default of false means nothing moves until it is
        /// first set to true.
        /// </summary>
        public static readonly DependencyProperty IsFullScreenProperty =
            DependencyProperty.Register("IsFullScreen", typeof (bool), typeof (ChromeWindow),
                new PropertyMetadata(false, new PropertyChangedCallback(IsFullScreenChanged)));
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, bool bRepaint);
        
        private static void IsFullScreenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FullScreenChromeWindow)d).IsFullScreenChanged();
        }
       
        /// <summary>
        /// Runs on every value change of IsFullScreen. Saving must come before
        /// SetWindowToFullScreen, because GetWindowRect has to read the rectangle the window has
        /// before it is moved.
        /// </summary>
        private void IsFullScreenChanged()
        {
            if (IsFullScreen)
            {
                SaveCurrentWindowState();
                SetWindowToFullScreen();
            }
            else
            {
                // A window that is maximized now and was maximized when the state was saved stays
                // maximized and is fitted to the chosen screen's working area, instead of being
                // moved to the saved rectangle.
                if (this.WindowState == WindowState.Maximized && _restoreWindowState == WindowState.Maximized)
                {
                    SetWindowToMaximizedScreen();
                }
                else
                {
                    RestoreWindowState();
                }
            }
        }

        private void RestoreWindowState()
        {
            // The saved state is applied first and the rectangle second, using the screen
            // coordinates GetWindowRect reported when full screen was switched on.
            WindowState = _restoreWindowState;
            var windowInteropHelper = new WindowInteropHelper(this);
            MoveWindow(windowInteropHelper.Handle, _restoreSize.left, _restoreSize.top, _restoreSize.Width, _restoreSize.Height, true);
        }

        private void SaveCurrentWindowState()
        {
            _restoreWindowState = WindowState;
            var windowInteropHelper = new WindowInteropHelper(this);
            
            // GetWindowRect writes the outer window rectangle, in screen coordinates, into the
            // field passed by ref.
            SafeNativeMethods.GetWindowRect(windowInteropHelper.Handle , ref _restoreSize);

        }

        private void SetWindowToFullScreen()
        {
            var windowInteropHelper = new WindowInteropHelper(this);
            var screenInfo = GetSecondScreenInfo(windowInteropHelper.Handle);
            // Bounds is used rather than WorkingArea, so the window spans the whole screen; the
            // double values are truncated to int for MoveWindow.
            MoveWindow(windowInteropHelper.Handle, (int)screenInfo.Bounds.Left, (int)screenInfo.Bounds.Top, (int)screenInfo.Bounds.Width, (int)screenInfo.Bounds.Height, true);
        }

        private void SetWindowToMaximizedScreen()
        {
            var windowInteropHelper = new WindowInteropHelper(this);
            var screenInfo = GetSecondScreenInfo(windowInteropHelper.Handle);
            MoveWindow(windowInteropHelper.Handle, (int)screenInfo.WorkingArea.Left, (int)screenInfo.WorkingArea.Top, (int)screenInfo.WorkingArea.Width, (int)screenInfo.WorkingArea.Height, true);
        }

        /// <summary>
        /// Returns the application screen when none are reported and the only screen when there is
        /// one; with two or more, only indexes 0 and 1 are considered.
        /// </summary>
        private static ScreenInfo GetSecondScreenInfo(IntPtr owner)
        {
            var screens = ScreenInfo.AllScreens;

            if (screens.Length == 0)
            {
                return GetApplicationScreenInfo(owner);
            }

            if (screens.Length == 1)
            {
                return screens[0];
            }

            var applicationScreen = GetApplicationScreenInfo(owner);

            // Math.Pow(10, 3) is 1000, so each edge of screens[1] must lie within 1000 of the
            // application screen's edge. Example: application screen 1920..3840 and screens[1]
            // 1920..3840 differ by 0 and screens[1] is returned; with the application on 0..1920
            // the left edges differ by 1920 and screens[0] is returned.
            if (Math.Abs(screens[1].Bounds.Left - applicationScreen.Bounds.Left) < Math.Pow(10, 3) &&
                Math.Abs(screens[1].Bounds.Right - applicationScreen.Bounds.Right) < Math.Pow(10, 3) &&
                Math.Abs(screens[1].Bounds.Top - applicationScreen.Bounds.Top) < Math.Pow(10, 3) &&
                Math.Abs(screens[1].Bounds.Bottom - applicationScreen.Bounds.Bottom) < Math.Pow(10, 3))
            {
                return screens[1];
            }
            return screens[0];
        }

        /// <summary>
        /// Resolves owner to its top-level window first, so a child handle still yields the screen
        /// its outer window is on.
        /// </summary>
        private static ScreenInfo GetApplicationScreenInfo(IntPtr owner)
        {
            var parentWindow = GetParentWindow(owner);
            var rect = new NativeMethods.RECT(0, 0, 0, 0);
            SafeNativeMethods.GetWindowRect(parentWindow, ref rect);
            Rect wndRect = new Rect(rect.left, rect.top, rect.Width, rect.Height);
            return ScreenInfo.FromRectangle(wndRect);
        }

        /// <summary>
        /// Walks up parent links while the window has WS_CHILD in its GWL_STYLE bits and returns
        /// the first window without it; returns IntPtr.Zero if the input is zero or the chain ends
        /// first.
        /// </summary>
        private static IntPtr GetParentWindow(IntPtr window)
        {
            var wnd = window;
            while(wnd != IntPtr.Zero)
            {
                var styleWnd = UnsafeNativeMethods.GetWindowLong(wnd, GwlStyle);
                if ((styleWnd & WsChild) != WsChild)
                {
                    break;
                }
                wnd = SafeNativeMethods.GetParent(wnd);
            }
            return wnd;
        }

        /// <summary>
        /// Win32 message and flag values used by WindowProc, MonitorFromWindow and GetWindowLong.
        /// </summary>
        private const int WmGetminmaxinfo = 0x0024;
        private const int MonitorDefaulttonearest = 2;
        private const int GwlStyle = -16;
        private const int WsChild = 0x40000000;

        public bool IsFullScreen
        {
            // The getter is private, so outside code can set the flag but not read it.
            private get { return (bool)GetValue(IsFullScreenProperty); }
            set { SetValue(IsFullScreenProperty, value); }
        }
        /// <summary>
        /// Only WM_GETMINMAXINFO is marked handled; for every other message handled is left as it
        /// came in, and zero is returned in all cases.
        /// </summary>
        protected override IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WmGetminmaxinfo:
                    HandleWmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Reads the MINMAXINFO passed in lParam, adjusts maximize size, maximize position and
        /// minimum track size for the monitor nearest the window, and writes the structure back to
        /// the same memory.
        /// </summary>
        private void HandleWmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            var minmaxInfo = (NativeMethods.MINMAXINFO)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(NativeMethods.MINMAXINFO));
            var monitor = SafeNativeMethods.MonitorFromWindow(hwnd, MonitorDefaulttonearest);

            if (monitor != IntPtr.Zero)
            {
                var monitorInfo = new NativeMethods.MONITORINFO();
                SafeNativeMethods.GetMonitorInfo(monitor, monitorInfo);

                NativeMethods.RECT rcWorkArea = monitorInfo.rcWork;
                NativeMethods.RECT rcMonitorArea = monitorInfo.rcMonitor;

                // Work area smaller than the monitor, e.g. a 1920x1080 monitor with a 40-pixel
                // taskbar at the bottom gives a 1920x1040 work area: full screen allows 1920x1080,
                // otherwise 1920x1040, and the position is the work area's offset from the
                // monitor, (0,0) here or (60,0) for a 60-pixel taskbar on the left.
                if (rcWorkArea.Width != rcMonitorArea.Width || rcWorkArea.Height != rcMonitorArea.Height)
                {
                    if (IsFullScreen)
                    {
                        minmaxInfo.ptMaxSize.x = Math.Abs(rcMonitorArea.right - rcMonitorArea.left); ;
                        minmaxInfo.ptMaxSize.y = Math.Abs(rcMonitorArea.bottom - rcMonitorArea.top);
                    }
                    else
                    {
                        minmaxInfo.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                        minmaxInfo.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
                    }

                    minmaxInfo.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                    minmaxInfo.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                }
                else
                {

                    // Work area equals the monitor: the default maximum size grows by twice the
                    // default position, and the position becomes 0. Example: position -8 with size
                    // 1936 gives 1920 at 0.
                    minmaxInfo.ptMaxSize.x += 2 * minmaxInfo.ptMaxPosition.x;
                    minmaxInfo.ptMaxSize.y += 2 * minmaxInfo.ptMaxPosition.y;

                    minmaxInfo.ptMaxPosition.x = 0;
                    minmaxInfo.ptMaxPosition.y = 0;
                }

                // MinWidth and MinHeight are truncated to int; these limits are set only when a
                // monitor was found.
                minmaxInfo.ptMinTrackSize.x = (int)this.MinWidth;
                minmaxInfo.ptMinTrackSize.y = (int)this.MinHeight;
            }
            // Written back even when no monitor was found, in which case the structure returns
            // unchanged.
            System.Runtime.InteropServices.Marshal.StructureToPtr(minmaxInfo, lParam, true);
        }
    }
}
