/*
 * Copies either a single file or the files of a directory from SourceLocation to TargetLocation,
 * overwriting existing targets. Execute stores the context in a field first, because every helper
 * logs through that field. It then tests the source as a directory before testing it as a file. A
 * source that is neither, and any exception, both end in NotExecuted with a warning, so a failed
 * copy never fails the installer.
 */
namespace Norlebex.Installation.Actions.General.Files.CopyFileOrDirectory
{
    using System;
    using System.IO;
    using Common;
    using Microsoft.Deployment.WindowsInstaller;

    /// <summary>
    ///     Represents an action that recursivly copies files from a source to a given directory
    /// </summary>
    public class CopyFileOrDirectoryAction : ICustomAction
    {
        /// <summary>
        /// Set at the start of each Execute call. The helper methods read it, so they only work
        /// after Execute has assigned it.
        /// </summary>
        private IActionContext _context;

        /// <summary>
        ///     Gets or sets the source location.
        /// </summary>
        [InputParameter("SourceLocation")]
        public string SourceLocation { get; set; }

        /// <summary>
        ///     Gets or sets the target location.
        /// </summary>
        [InputParameter("TargetLocation")]
        public string TargetLocation { get; set; }

        /// <summary>
        ///     Determines if the copy process should be done recursivily.
        /// </summary>
        [InputParameter("RecursiveCopy")]
        public string RecursiveCopy { get; set; }

        /// <summary>
        ///     This method should implement the logic to copy from A to B.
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

                // The directory test comes first, so a source path that exists as a directory is
                // never treated as a file.
                if (IsDirectory())
                {
                    CopyDirectory();
                    return ActionResult.Success;
                }

                if (IsFile())
                {
                    CopyFile();
                    return ActionResult.Success;
                }

                LogAndShowNotExecutedStatus();
                _context.ShowMessage(LocalizationIds.MessageCopyFileOrDirectoryActionNotExecuted, MessageIconType.Warning, TargetLocation);
                return ActionResult.NotExecuted;
            }
            catch (Exception ex)
            {
                _context.ShowMessage(LocalizationIds.MessageCopyFileOrDirectoryActionFailure,
                    MessageIconType.Warning);

                LogAndShowFailureStatus(ex);
                return ActionResult.NotExecuted;
            }
        }

        private void LogAndShowStartingStatus()
        {
            _context.InfoFormat("Starting CopyFileOrDirectoryAction");
            _context.Status(LocalizationIds.StatusCopyFileOrDirectoryActionStart);
        }

        private void LogAndShowNotExecutedStatus()
        {
            _context.InfoFormat("CopyFileOrDirectoryAction was not executed. Is TargetLocation available?");
            _context.Status(LocalizationIds.StatusCopyFileOrDirectoryActionNotExecuted);
        }

        private void LogAndShowFailureStatus(Exception exception)
        {
            _context.ErrorFormat("Error in CopyFileOrDirectoryAction: {0}", exception);
            _context.Status(LocalizationIds.StatusCopyFileOrDirectoryActionFailure);
        }

        private void CopyFile()
        {
            // TargetLocation is treated as the full destination file path here, not as a folder.
            // Its parent directory is created when missing so that File.Copy does not fail on a
            // missing folder.
            string directoryName = Path.GetDirectoryName(TargetLocation);
            if (!Directory.Exists(directoryName))
            {
                _context.InfoFormat("Creating directory: {0}", directoryName);
                Directory.CreateDirectory(directoryName);
            }

            CopyFileInternal(SourceLocation, TargetLocation);
        }

        private void CopyDirectory()
        {
            if (!Directory.Exists(TargetLocation))
            {
                _context.InfoFormat("Creating directory: {0}", TargetLocation);
                Directory.CreateDirectory(TargetLocation);
            }

            var searchOption = this.GetSearchOption();
            _context.InfoFormat("Searchoption: {0}", searchOption);
            // The "*" pattern matches every file name. With TopDirectoryOnly, subfolders and their
            // files are not copied at all.
            var sourceFiles = Directory.GetFiles(SourceLocation, "*", searchOption);
            foreach (var sourceFilePath in sourceFiles)
            {
                var fileName = Path.GetFileName(sourceFilePath);

                if (fileName != null)
                {
                    // The path relative to SourceLocation is kept, so a recursive copy reproduces
                    // the subfolder structure below TargetLocation.
                    var relativePath = sourceFilePath.Substring(SourceLocation.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    var targetFileName = Path.Combine(TargetLocation, relativePath);
                    // Creates the subfolder for nested files in a recursive copy.
                    // Directory.CreateDirectory does nothing when the folder already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(targetFileName));
                    CopyFileInternal(sourceFilePath, targetFileName);
                }
            }
        }

        private void CopyFileInternal(string sourceLocation, string targetLocation)
        {
            _context.InfoFormat("Copying file '{0}' to {1} ", sourceLocation, targetLocation);
            // The overwrite flag is true, so existing target files are replaced without a prompt.
            File.Copy(sourceLocation, targetLocation, true);
        }

        private bool IsFile()
        {
            return File.Exists(SourceLocation);
        }

        private bool IsDirectory()
        {
            return Directory.Exists(SourceLocation);
        }

        private SearchOption GetSearchOption()
        {
            // Only the exact string "1" turns on recursion. Null, "0", "true" or any other value
            // copy the top level only.
            return RecursiveCopy == "1" ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
        }
    }
}
