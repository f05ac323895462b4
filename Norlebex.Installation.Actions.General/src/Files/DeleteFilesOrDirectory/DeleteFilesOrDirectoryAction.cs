/*
 * Deletes either a whole directory tree or a ";"-separated list of files, as given by installer
 * properties. The directory is preferred: it is deleted only when DirectoryPath is set and a
 * rename probe succeeds, and otherwise the Files list is used if it is non-empty. When neither
 * applies, or any step throws, the action shows a warning and returns NotExecuted, so the
 * installer continues.
 */
namespace Norlebex.Installation.Actions.General.Files.DeleteFilesOrDirectory
{
    using System;
    using System.IO;
    using Common;
    using Microsoft.Deployment.WindowsInstaller;

    /// <summary>
    ///     Represents an action that deletes certain files or a directory
    /// </summary>
    public class DeleteFilesOrDirectoryAction : ICustomAction
    {
        /// <summary>
        /// Assigned first in Execute. The logging and status helpers depend on it.
        /// </summary>
        private IActionContext _context;

        /// <summary>
        ///     Gets or sets a list of files, that should be deleted.
        /// </summary>
        [InputParameter("Files")]
        public string Files { get; set; }

        /// <summary>
        ///     Gets or sets the path of a certain directory, that should be deleted.
        /// </summary>
        [InputParameter("DirectoryPath")]
        public string DirectoryPath { get; set; }

        /// <summary>
        ///     This method should implement the logic to delete certain files or a directory.
        /// </summary>
        /// <param name="context">An interface which abstracts the installation context to the custom action.</param>
        /// <returns>
        ///     An MSI <see cref="ActionResult" />.
        /// </returns>
        public ActionResult Execute(IActionContext context)
        {
            try
            {
                _context = context;
				LogAndShowStartingStatus();
                // When DirectoryPath is set but the probe fails, control falls through to the
                // Files branch instead of reporting a failure, so a locked directory leaves only
                // the listed files to be deleted.
                if (DirectoryShouldBeDeleted() && DirectoryCanBeDeleted())
                {
                    DeleteDirectory();
                }
                else if (FilesShouldBeDeleted())
                {
                    DeleteFiles();
                }
                else
                {
                    LogAndShowNotExecutedStatus();
                    _context.ShowMessage(LocalizationIds.MessageDeleteFilesOrDirectoryActionNotExecuted, MessageIconType.Warning);
                    return ActionResult.NotExecuted;
                }

                // Success is returned even when none of the listed files existed, because missing
                // files are skipped and not treated as errors.
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                _context.ShowMessage(LocalizationIds.MessageDeleteFilesOrDirectoryActionFailure, MessageIconType.Warning);
                LogAndShowFailureStatus(ex);
                return ActionResult.NotExecuted;
            }
        }

        /// <summary>
        /// Probes whether the directory can be renamed by moving it to a sibling name and back. Any
        /// exception during either move, such as a missing directory or a handle held open, returns
        /// false.
        /// </summary>
        private bool DirectoryCanBeDeleted()
        {
            try
            {
                // Trailing separators are trimmed so the probe name is a sibling of the directory.
                // For example, "C:\x\" becomes "C:\x", and the temporary name is "C:\xtest".
                var directoryPath = DirectoryPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                Directory.Move(directoryPath, directoryPath + "test");
                Directory.Move(directoryPath + "test", directoryPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool FilesShouldBeDeleted()
        {
            return !string.IsNullOrEmpty(Files);
        }

        private bool DirectoryShouldBeDeleted()
        {
            return !string.IsNullOrEmpty(DirectoryPath);
        }

        private void DeleteFiles()
        {
            // Empty entries, for example from a trailing ";", fail File.Exists and are skipped.
            // Paths are used exactly as given, with no trimming.
            var filesToDelete = Files.Split(';');
            foreach (var filepath in filesToDelete)
            {
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }
            }
        }

        private void DeleteDirectory()
        {
            // The recursive flag removes all contained files and subdirectories as well.
            Directory.Delete(DirectoryPath, true);
        }

        private void LogAndShowNotExecutedStatus()
        {
            _context.InfoFormat("DeleteFilesOrDirectory was not executed. Are all Properties valid?");
            _context.Status(LocalizationIds.StatusDeleteFilesOrDirectoryActionNotExecuted);
        }

        private void LogAndShowFailureStatus(Exception exception)
        {
            _context.ErrorFormat("Error in DeleteFilesOrDirectory: {0}", exception);
            _context.Status(LocalizationIds.StatusDeleteFilesOrDirectoryActionFailure);
        }

		private void LogAndShowStartingStatus()
		{
			_context.InfoFormat("Start DeleteFilesOrDirectory");
			_context.Status(LocalizationIds.StatusDeleteFilesOrDirectoryActionStart);
		}
    }
}
