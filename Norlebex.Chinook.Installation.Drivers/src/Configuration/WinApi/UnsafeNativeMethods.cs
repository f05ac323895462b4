/*
 * Declares kernel32's GetWindowsDirectory, which writes the Windows folder path into the buffer,
 * up to size characters.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Norlebex.Chinook.Installation.Drivers.Configuration.WinApi
{
    internal static class UnsafeNativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int GetWindowsDirectory(StringBuilder buffer, int size);
    }
}
