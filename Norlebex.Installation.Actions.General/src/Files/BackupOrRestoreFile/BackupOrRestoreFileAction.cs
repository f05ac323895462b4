namespace Norlebex.Installation.Actions.General.Files.BackupOrRestoreFile
{
    using System;
    using System.Globalization;
    using System.IO;
    using Common;
    using Microsoft.Deployment.WindowsInstaller;

	/// <summary>
	/// Represents an action that can either backup or restore a given file on the file system.
	/// </summary>
	public class BackupOrRestoreFileAction : ICustomAction
    {
        /// <summary>
        /// The File full path including filename.
        /// </summary>
        [InputParameter("FilePath", Required = true)]
        public string FilePath { get; set; }

        /// <summary>
        /// Defines the mode of the custom action.
        /// Example: "Backup" and "Restore".
        /// </summary>
        [InputParameter("Mode", Required = true)]
        public string Mode { get; set; }

        /// <summary>
        /// This method should implement the logic to backup or restore the given file.
        /// </summary>
        /// <param name="context">An interface which abstracts the installation context to the custom action.</param>
        /// <returns>An MSI <see cref="ActionResult"/>.</returns>
        public ActionResult Execute(IActionContext context)
        {
            try
            {
                context.InfoFormat("Start BackupOrRestoreFileAction. Mode is {0}", this.Mode);
                context.Status(LocalizationIds.StatusStartBackupOrRestoreFile);

                // The mode is only examined once FilePath exists; otherwise the action reports
                // NotExecuted.
                if (File.Exists(this.FilePath))
                {
                    if (this.Mode == "Backup")
                    {
                        context.InfoFormat("Creating backup of file {0}", this.FilePath);
                        return this.BackUpFile();
                    }

                    if (this.Mode == "Restore")
                    {
                        context.InfoFormat("Restoring file {0}", this.FilePath);
                        return this.RestoreFile(context);
                    }

                    context.WarnFormat("Given mode '{0}' is unknown", this.Mode);
                    return ActionResult.NotExecuted;
                }

                context.WarnFormat("The file {0} does not exist", this.FilePath);
                return ActionResult.NotExecuted;
            }
            catch (Exception ex)
            {
                context.ErrorFormat("Error in BackupOrRestoreFileAction: {0}", ex);
                // Every failure here returns NotExecuted rather than Failure, so the installation
                // is not stopped.
                return ActionResult.NotExecuted;
            }
        }

        private ActionResult RestoreFile(IActionContext context)
        {
            // A restore expects FilePath to be the ".bak" file itself, not the original name.
            if (!this.FilePath.EndsWith(".bak"))
            {
                context.ErrorFormat("The file {0} must have the file ending *.bak", this.FilePath);
                context.Status(LocalizationIds.StatusFileHasWrongEnding);
                return ActionResult.NotExecuted;
            }

            // Strips the four characters of ".bak"; for example "a.ini.bak" gives "a.ini".
            var oldFilePath = this.FilePath.Substring(0, this.FilePath.Length - 4);
            // File.Move throws if the target already exists; the exception is caught in Execute
            // and the action returns NotExecuted.
            File.Move(this.FilePath, oldFilePath);

            return ActionResult.Success;
        }

        private ActionResult BackUpFile()
        {
            var newFilePath = string.Format(CultureInfo.CurrentCulture, "{0}.bak", this.FilePath);
            // The backup is a rename, so the original path no longer exists afterwards until a
            // restore moves the file back.
            File.Move(this.FilePath, newFilePath);

            return ActionResult.Success;
        }
    }
}
