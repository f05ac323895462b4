/*
 * Checks a chosen installation directory and reports the outcome in VerifyResult as "1" or "0".
 * Execute runs three checks in order: the directory must exist, its path must contain none of the
 * characters listed in IllegalCharacters, and its top level must hold no .exe file. The first
 * failing check sets "0" and shows its status. A missing directory returns NotExecuted without a
 * dialog, while the other two show a dialog and return Failure. The helpers read the context from
 * _context, which Execute stores first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;
using ActionResult = Microsoft.Deployment.WindowsInstaller.ActionResult;

namespace Norlebex.Installation.Actions.General.Application.ValidateInstallDirectory
{
    public class ValidateInstallDirectoryAction : ICustomAction
    {
        /// <summary>
        /// Set at the start of Execute and used by the logging helpers. It is the same object the
        /// helpers also receive as a parameter.
        /// </summary>
        private IActionContext _context;

        [InputParameter("InstallationDirectory", Required = true)]
        public string InstallationDirectory { get; set; }

        [InputParameter("IllegalCharacters", Required = true)]
        public string IllegalCharacters { get; set; }

        [OutputParameter("VerifyResult")]
        public string VerifyResult { get; set; }

        public ActionResult Execute(IActionContext context)
        {
            try
            {
                _context = context;

                LogAndShowStartingStatus();

                // Checked first because Directory.GetFiles would throw for a missing directory. A
                // null path also counts as missing.
                if (!Directory.Exists(InstallationDirectory))
                {
                    LogAndShowDirectoryDoesNotExistStatusAndSetResult(context);
                    return ActionResult.NotExecuted;
                }

                if (DirectoryPathContainsIllegalCharacters())
                {
                    LogAndShowIllegalCharactersAndSetResult(context);
                    return ActionResult.Failure;
                }

                if (DirectoryPathIsAlreadyUsed())
                {
                    LogAndShowAlreadyUsedAndSetResult(context);
                    return ActionResult.Failure;
                }

                VerifyResult = "1";
                return ActionResult.Success;
            }
            catch (Exception exception)
            {
                // VerifyResult is not written on this path, so it keeps whatever value it had
                // before.
                context.ShowMessage(LocalizationIds.MessageValidateInstallDirectoryFailure, MessageIconType.Error);
                LogAndShowFailureStatus(exception);
                return ActionResult.Failure;
            }
        }

        private bool DirectoryPathIsAlreadyUsed()
        {
            // Searches the top level only. With a three-letter extension pattern like "*.exe",
            // Windows also matches longer extensions that begin with "exe".
            var filesInDestinationFolder = Directory.GetFiles(InstallationDirectory, "*.exe", SearchOption.TopDirectoryOnly);

            return filesInDestinationFolder.Length != 0;
        }

        /// <summary>
        /// Scans every character of the full path, drive and separators included, and stops at the
        /// first one found in the list.
        /// </summary>
        private bool DirectoryPathContainsIllegalCharacters()
        {
            var illegalCharacters = GetIllegalCharacters();

            foreach (char character in InstallationDirectory)
            {
                if (illegalCharacters.Contains(character))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Splits IllegalCharacters on ';' and keeps only one-character entries. For example,
        /// "#;%;ab;" yields '#' and '%', while "ab" and the empty entry are dropped. A null value
        /// makes Split throw, which Execute reports as Failure.
        /// </summary>
        private List<char> GetIllegalCharacters()
        {
            var illegalCharacters = new List<char>();

            foreach (string illegalCharacter in IllegalCharacters.Split(new char[] {';'}))
            {
                if (illegalCharacter.Length == 1)
                {
                    // Convert.ToChar needs a string of exactly one character, which the length
                    // check above ensures.
                    char character = Convert.ToChar(illegalCharacter, CultureInfo.CurrentCulture);
                    illegalCharacters.Add(character);
                }
            }

            return illegalCharacters;
        }

        private void LogAndShowStartingStatus()
        {
            _context.InfoFormat("Starting ValidateInstallDirectoryAction. Illegal Characters are: '{0}'", IllegalCharacters);
            _context.Status(LocalizationIds.StatusStartValidateInstallDirectory);
        }

        private void LogAndShowFailureStatus(Exception exception)
        {
            _context.ErrorFormat("Error in ValidateInstallDirectoryAction: {0}", exception);
            _context.Status(LocalizationIds.StatusValidateInstallDirectoryFailure);
        }

        private void LogAndShowAlreadyUsedAndSetResult(IActionContext context)
        {
            _context.InfoFormat("InstallationDirectory '{0}' already contains an exe-file", InstallationDirectory);
            context.Status(LocalizationIds.StatusDirectoryPathIsNotUnique);
            context.ShowMessage(LocalizationIds.MessageDirectoryPathIsNotUnique, MessageIconType.Error);
            VerifyResult = "0";
        }

        private void LogAndShowIllegalCharactersAndSetResult(IActionContext context)
        {
            _context.InfoFormat("InstallationDirectory '{0}' contains illegal characters", InstallationDirectory);
            context.Status(LocalizationIds.StatusDirectoryPathContainsIllegalCharacters);
            context.ShowMessage(LocalizationIds.MessageDirectoryPathContainsIllegalCharacters, MessageIconType.Error);
            VerifyResult = "0";
        }

        private void LogAndShowDirectoryDoesNotExistStatusAndSetResult(IActionContext context)
        {
            _context.InfoFormat("InstallationDirectory '{0}' does not exist", InstallationDirectory);
            context.Status(LocalizationIds.StatusDirectoryPathDoesNotExist);
            VerifyResult = "0";
        }
    }
}
