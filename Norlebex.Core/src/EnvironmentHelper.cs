namespace Norlebex.Core
{
    using System;
    using System.IO;

    public static class EnvironmentHelper
    {
        static EnvironmentHelper()
        {
            var operatingSystem = Environment.OSVersion;
            // Windows NT major version 6 or above; any non-NT platform reports false.
            IsVistaOrHigher = operatingSystem.Platform == PlatformID.Win32NT && operatingSystem.Version.Major >= 6;
        }

        public static bool IsVistaOrHigher { get; private set; }

        /// <summary>
        /// Switches the current working directory to a fallback directory if it does no longer exit.
        /// </summary>
        /// <param name="currentDirectoryFallback">The fallback directory.</param>
        /// <returns>True if the current working directory was changed, otherwise false.</returns>
        public static bool SanitizeCurrentDirectory(string currentDirectoryFallback)
        {
            // A null or empty fallback is rejected even when the current directory still exists.
            Guard.ArgumentNotNullOrEmpty(currentDirectoryFallback, "currentDirectoryFallback");

            // Covers a working directory that was deleted after the process started.
            if (!Directory.Exists(Environment.CurrentDirectory)) {
                if (!Directory.Exists(currentDirectoryFallback)) {
                    throw new ArgumentException("Fallback directory does not exist", "currentDirectoryFallback");
                }

                // Assignment can still fail when the fallback exists but cannot be entered.
                Environment.CurrentDirectory = currentDirectoryFallback;
                return true;
            }

            return false;
        }
    }
}
