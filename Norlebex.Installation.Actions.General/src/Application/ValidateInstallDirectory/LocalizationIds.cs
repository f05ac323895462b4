/*
 * Holds the ids and default English texts for the installation directory check: a status line for
 * each outcome, plus a dialog for the outcomes the action shows to the user.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Application.ValidateInstallDirectory
{
    public class LocalizationIds
    {
        /// <summary>
        /// Status set at the start of every run, before any check.
        /// </summary>
        public static readonly LocalizationId StatusStartValidateInstallDirectory = new LocalizationId(
            "ValidateInstallDirectory.StatusStartValidateInstallDirectory",
            "Start validating installation directory");

        public static readonly LocalizationId StatusDirectoryPathContainsIllegalCharacters = new LocalizationId(
            "ValidateInstallDirectory.StatusDirectoryPathContainsIllegalCharacters",
            "The given directory contains illegal characters.");

        /// <summary>
        /// The text names '#' only, while the characters actually rejected come from the action's
        /// IllegalCharacters input.
        /// </summary>
        public static readonly LocalizationId MessageDirectoryPathContainsIllegalCharacters = new LocalizationId(
            "ValidateInstallDirectory.MessageDirectoryPathContainsIllegalCharacters",
            "The installation path must not contain the character '#'. Please choose a different installation directory.\nThe installation will be canceled.");

        public static readonly LocalizationId StatusDirectoryPathIsNotUnique = new LocalizationId(
            "ValidateInstallDirectory.StatusDirectoryPathIsNotUnique",
            "The given Directory is not unique");

        /// <summary>
        /// Shown when the directory already holds an .exe file at its top level.
        /// </summary>
        public static readonly LocalizationId MessageDirectoryPathIsNotUnique = new LocalizationId(
            "ValidateInstallDirectory.MessageDirectoryPathIsNotUnique",
            "The last subdirectory of the installation path is not unique. Please choose a different installation directory.\nThe installation will be canceled.");

        /// <summary>
        /// This outcome has a status line but no dialog, and the action returns NotExecuted for it.
        /// </summary>
        public static readonly LocalizationId StatusDirectoryPathDoesNotExist = new LocalizationId(
            "ValidateInstallDirectory.StatusDirectoryPathDoesNotExist",
            "The given Directory does not exist.");

        public static readonly LocalizationId StatusValidateInstallDirectoryFailure=new LocalizationId(
            "ValidateInstallDirectory.StatusValidateInstallDirectoryFailure",
            "Validating installation directory failed.");

        /// <summary>
        /// Shown, together with the failure status, when the check itself throws.
        /// </summary>
        public static readonly LocalizationId MessageValidateInstallDirectoryFailure = new LocalizationId(
            "ValidateInstallDirectory.MessageValidateInstallDirectoryFailure",
            "An exception occured while trying to ensure the InstallDir mets the requirements.\nThe installation continues.");
    }
}
