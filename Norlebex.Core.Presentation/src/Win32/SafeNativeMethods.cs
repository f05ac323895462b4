namespace Norlebex.Core.Presentation.Win32
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Win32 functions that only read state.
    /// </summary>
    public static class SafeNativeMethods
    {
        public const int GWL_STYLE = -16;
        public const int WS_CHILD = 0x40000000;

        [DllImport(ExternalDllNames.User32)]
        public static extern bool EnumDisplayMonitors(HandleRef hdc, NativeMethods.COMRECT rcClip, NativeMethods.MonitorEnumProc lpfnEnum, IntPtr dwData);

        [DllImport(ExternalDllNames.User32, CharSet = CharSet.Auto)]
        public static extern bool GetMonitorInfo(HandleRef hmonitor, [In, Out] NativeMethods.MONITORINFOEX info);

        [DllImport(ExternalDllNames.User32, CharSet = CharSet.Auto)]
        public static extern bool GetMonitorInfo(IntPtr hmonitor, [In, Out] NativeMethods.MONITORINFO info);

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport(ExternalDllNames.User32)]
        public static extern bool GetWindowPlacement(IntPtr hWnd, out NativeMethods.WINDOWPLACEMENT lpwndpl);

        [DllImport(ExternalDllNames.User32)]
        public static extern bool GetWindowRect(IntPtr hWnd, ref NativeMethods.RECT rect);

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr MonitorFromPoint(NativeMethods.POINTSTRUCT pt, int flags);

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr MonitorFromRect(ref NativeMethods.RECT rect, int flags);

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, int flags);

        [DllImport(ExternalDllNames.User32)]
        public static extern IntPtr GetCapture();

        [DllImport(ExternalDllNames.User32)]
        public static extern bool ReleaseCapture();

        [DllImport(ExternalDllNames.Kernel32)]
        public static extern int GetCurrentThreadId();

        [DllImport(ExternalDllNames.User32)]
        public static extern bool IsWindowEnabled(HandleRef hWnd);

        [DllImport(ExternalDllNames.User32)]
        public static extern bool IsWindowVisible(HandleRef hWnd);
    }
}
