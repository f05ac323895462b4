/*
 * DLL names kept as constants, because DllImport attribute arguments must be compile-time
 * constants.
 */
namespace Norlebex.Chinook.Installation.Common.Win32
{
    public static class ExternalDllNames
    {
        public const string User32 = "user32.dll";
        public const string Kernel32 = "kernel32.dll";
        public const string Advapi32 = "advapi32.dll";
    }
}
