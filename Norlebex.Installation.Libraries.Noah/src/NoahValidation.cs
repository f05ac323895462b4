/*
 * Resolves and checks file paths for a module's logo DLL and Noah configuration file. Each path is
 * tried first as given, then relative to the module directory. The validators return the resolved
 * path through an out parameter, or an empty string on failure.
 */
using System.Globalization;
using System.IO;

namespace Norlebex.Installation.Libraries.Noah
{
    public static class NoahValidation
    {
        /// <summary>
        /// Returns true with the logo path to use. For example, "logo.dll" missing from the working
        /// directory but present in C:\Mod yields C:\Mod\logo.dll.
        /// </summary>
        public static bool ValidateLogo(string logoDllPath, string moduleDirectory, out string newLogoDllPath)
        {
            if (!ValuesAreValid(logoDllPath, moduleDirectory))
            {
                newLogoDllPath = string.Empty;
                return false;
            }
            // Existence is checked again here, so the path is chosen in the same as-given-first
            // order as the check above.
            newLogoDllPath = GetLogoDllPath(moduleDirectory, logoDllPath);
            return true;
        }

        /// <summary>
        /// Uses the same lookup order as the logo check, but each failure also sets a reason in
        /// errorMessage.
        /// </summary>
        public static bool ValidateConfig(
            string configFilePath,
            string moduleDirectory,
            out string configurationFile,
            out string errorMessage)
        {
            if (!ConfigFileIsGiven(configFilePath))
            {
                configurationFile = string.Empty;
                errorMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "Noah config file path empty '{0}'",
                    configFilePath);
                return false;
            }

            // A path that already exists, whether absolute or relative to the working directory,
            // is returned unchanged and moduleDirectory is not consulted.
            if (ConfigFileExists(configFilePath))
            {
                configurationFile = configFilePath;
                errorMessage = string.Empty;
                return true;
            }

            // The directory is needed only once the path as given is not found; without it nothing
            // is left to try.
            if (!ModuleDirectoryIsGiven(moduleDirectory))
            {
                configurationFile = string.Empty;
                errorMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "Missing 'ModuleDirectory' therefore Noah config file could not be found '{0}'",
                    configFilePath);
                return false;
            }

            if (DirectoryWithConfigFileExists(moduleDirectory, configFilePath))
            {
                configurationFile = Path.Combine(moduleDirectory, configFilePath);
                errorMessage = string.Empty;
                return true;
            }

            errorMessage = string.Format(
                CultureInfo.InvariantCulture,
                "Noah config file does not exist '{0}'",
                configFilePath);
            configurationFile = string.Empty;
            return false;
        }

        /// <summary>
        /// Returns false only for a null or empty logo path, or one found in neither place;
        /// moduleDirectory is ignored when the path exists as given.
        /// </summary>
        private static bool ValuesAreValid(string logoDllPath, string moduleDirectory)
        {
            if (string.IsNullOrEmpty(logoDllPath))
            {
                return false;
            }

            if (File.Exists(logoDllPath))
            {
                return true;
            }

            if (string.IsNullOrEmpty(moduleDirectory))
            {
                return false;
            }

            var path = Path.Combine(moduleDirectory, logoDllPath);
            if (!File.Exists(path))
            {
                return false;
            }

            return true;
        }

        private static string GetLogoDllPath(string moduleDirectory, string logoDllPath)
        {
            return File.Exists(logoDllPath) 
                ? logoDllPath 
                : Path.Combine(moduleDirectory, logoDllPath);
        }

        private static bool DirectoryWithConfigFileExists(string moduleDirectory, string configFilePath)
        {
            return File.Exists(Path.Combine(moduleDirectory, configFilePath));
        }

        private static bool ModuleDirectoryIsGiven(string moduleDirectory)
        {
            return !string.IsNullOrEmpty(moduleDirectory);
        }

        private static bool ConfigFileExists(string configFilePath)
        {
            return File.Exists(configFilePath);
        }

        private static bool ConfigFileIsGiven(string configFilePath)
        {
            return !string.IsNullOrEmpty(configFilePath);
        }
    }
}
