namespace Norlebex.Core.Presentation.Win32
{
    /// <summary>
    /// Names of the external system libraries
    /// </summary>
    public static class ExternalDllNames
    {
        /// <summary>
        /// The user32 library
        /// </summary>
        public const string User32 = "user32.dll";

        /// <summary>
        /// The kernel32 library
        /// </summary>
        public const string Kernel32 = "kernel32.dll";

        /// <summary>
        /// The gdi32 library
        /// </summary>
        public const string Gdi32 = "gdi32.dll";
    }
}
