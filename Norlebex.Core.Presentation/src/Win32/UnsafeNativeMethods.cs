namespace Norlebex.Core.Presentation.Win32
{
    using System;
    using System.Runtime.InteropServices;
    using Structs;

    /// <summary>
    /// Win32 functions that change windows, menus or device contexts.
    /// </summary>
    public static class UnsafeNativeMethods
    {
        /// <summary>
        /// Creates a device context for the display device with the given name.
        /// </summary>
        public static IntPtr CreateDC(string lpszDriver)
        {
            return CreateDC(lpszDriver, null, null, NativeMethods.NullHandleRef);
        }

        [DllImport(ExternalDllNames.Gdi32, CharSet = CharSet.Auto)]
        private static extern IntPtr CreateDC(string lpszDriver, string lpszDeviceName, string lpszOutput, HandleRef devMode);

        [DllImport(ExternalDllNames.Gdi32)]
        public static extern bool DeleteDC(HandleRef hDC);

        [DllImport(ExternalDllNames.Gdi32)]
        public static extern int GetDeviceCaps(HandleRef hDC, int nIndex);

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr GetDC(HandleRef hWnd);

        [DllImport(ExternalDllNames.User32)]
        public static extern int ReleaseDC(HandleRef hWnd, HandleRef hDC);

        /// <summary>
        /// Enables or disables the window; returns true when it was disabled before.
        /// </summary>
        [DllImport(ExternalDllNames.User32, EntryPoint = "EnableWindow")]
        public static extern bool EnableWindowNoThrow(IntPtr hWnd, bool enable);

        [DllImport(ExternalDllNames.User32, EntryPoint = "EnableWindow")]
        public static extern bool EnableWindowNoThrow(HandleRef hWnd, bool enable);

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport(ExternalDllNames.User32)]
        public static extern uint TrackPopupMenuEx(IntPtr hmenu, uint fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm);

        [DllImport(ExternalDllNames.User32)]
        public static extern int GetSystemMetrics(int nIndex);

        [DllImport(ExternalDllNames.User32)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport(ExternalDllNames.User32)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public static bool SetWindowPlacement(IntPtr hWnd, NativeMethods.WINDOWPLACEMENT placement)
        {
            return SetWindowPlacement(hWnd, ref placement);
        }

        [DllImport(ExternalDllNames.User32)]
        private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref NativeMethods.WINDOWPLACEMENT placement);

        [DllImport(ExternalDllNames.User32)]
        public static extern bool SystemParametersInfo(SPI uiAction, uint uiParam, ref NativeMethods.RECT pvParam, uint fWinIni);

        [DllImport(ExternalDllNames.User32)]
        public static extern bool EnumThreadWindows(int dwThreadId, NativeMethods.EnumThreadWindowsCallback lpfn, HandleRef lParam);

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr GetActiveWindow();

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport(ExternalDllNames.User32)]
        public static extern bool IsWindow(HandleRef hWnd);

        /// <summary>
        /// Returns the id of the thread that created the window.
        /// </summary>
        public static int GetWindowThreadProcessId(HandleRef hWnd)
        {
            return GetWindowThreadProcessId(hWnd, IntPtr.Zero);
        }

        [DllImport(ExternalDllNames.User32)]
        private static extern int GetWindowThreadProcessId(HandleRef hWnd, IntPtr lpdwProcessId);
    }
}
