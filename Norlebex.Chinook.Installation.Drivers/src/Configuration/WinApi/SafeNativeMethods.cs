/*
 * P/Invoke declarations from setupapi.dll that add and remove OEM .inf driver packages, plus a
 * check of whether the uninstall call exists on the running Windows.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlebex.Chinook.Installation.Drivers.Configuration.WinApi
{
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// Source media type of SetupCopyOEMInf: the source is a path.
        /// </summary>
        internal const int SPOST_PATH = 1;

        /// <summary>
        /// SetupUninstallOEMInf exists from Windows XP (NT 5.1) on.
        /// </summary>
        internal static bool IsSetupApiUninstallAvailable
        {
            // The Version comparison covers 5.1 and every later version; a non-NT platform fails
            // on the Platform test first.
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(5, 1); }
        }

        /// <summary>
        /// Returns false on failure, and SetLastError lets the caller read the error code through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetupUninstallOEMInf(string infFileName, OemUninstallStyle flags, IntPtr reserved);

        /// <summary>
        /// CharSet.Auto selects the Unicode entry point on NT. UsbDriverInstaller passes null, 0
        /// and zero pointers for the destination arguments, so no installed name comes back.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetupCopyOEMInf(string sourceInfFileName, string oemSourceMediaLocation, int oemSourceMediaType, int copyStyle, string destinationInfFileName, int destinationInfFileNameSize, IntPtr requiredSize, IntPtr destinationInfFileNameComponent);
    }
}
