namespace Norlebex.Installation.Actions.General.Files.ChangeFileSystemAccessRights
{
    using System;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using Common;
    using Microsoft.Deployment.WindowsInstaller;

    /// <summary>
    ///     Represents an action that changes the access rights of a certain file
    /// </summary>
    public class ChangeFileSystemAccessRightsAction : ICustomAction
    {
        /// <summary>
        ///     Gets or sets the full file path of the file
        /// </summary>
        [InputParameter("FullFilePath", Required = true)]
        public string FullPath { get; set; }

        /// <summary>
        ///     Gets or sets the rights.
        /// </summary>
        [InputParameter("Rights", Required = true)]
        public string Rights { get; set; }

        /// <summary>
        ///     This method should implement the logic to change to access rights of a file.
        /// </summary>
        /// <param name="context">An interface which abstracts the installation context to the custom action.</param>
        /// <returns>
        ///     An MSI <see cref="ActionResult" />.
        /// </returns>
        public ActionResult Execute(IActionContext context)
        {
            try
            {
                context.Status(LocalizationIds.StatusChangeFileSystemAccessRightsActionStart);
                var rights = this.GetFileSystemRights();
                // Rights outside "Read", "Write" and "FullControl", or a missing file, produce a
                // message and NotExecuted.
                if (InputIsValid(rights))
                {
                    // Set the access rule for the file
                    context.InfoFormat("Setting rights '{0}' to File {1}", rights.ToString(), this.FullPath);
                    this.ChangeFileRights(rights.Value);

                    return ActionResult.Success;
                }
                else
                {
                    context.ErrorFormat("ChangeFileSystemAccessRightsAction not Executed. Requested permissions were: '{0}'. Requested file was: '{1}'.", this.Rights, this.FullPath);
                    context.ShowMessage(LocalizationIds.MessageChangeFileSystemAccessRightsActionFailure, MessageIconType.Warning);
                }
            }
            catch (Exception ex)
            {
                context.ErrorFormat("Error in ChangeFileSystemAccessRightsAction: {0}", ex);
                context.Status(LocalizationIds.StatusChangeFileSystemAccessRightsActionFailure);
                context.ShowMessage(LocalizationIds.MessageChangeFileSystemAccessRightsActionFailure, MessageIconType.Warning);
            }

            // Reached both when the input is invalid and after an exception; neither case fails
            // the installation.
            return ActionResult.NotExecuted;
        }

        private bool InputIsValid(FileSystemRights? fileSystemRights)
        {
            return fileSystemRights.HasValue && File.Exists(FullPath);
        }

        private void ChangeFileRights(FileSystemRights rights)
        {
            var fileSecurity = File.GetAccessControl(this.FullPath);
            // The rule grants the rights to the Everyone (World) SID. SetAccessRule replaces any
            // existing Allow rule for that SID rather than adding to it.
            fileSecurity.SetAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), rights, AccessControlType.Allow));
            // The change to the ACL object takes effect only once it is written back to the file.
            File.SetAccessControl(FullPath, fileSecurity);
        }

        /// <summary>
        /// The comparison is exact and case-sensitive; null means the text was not recognised.
        /// </summary>
        private FileSystemRights? GetFileSystemRights()
        {
            if (this.Rights == "Read")
            {
                return FileSystemRights.Read;
            }

            if (this.Rights == "Write")
            {
                return FileSystemRights.Write;
            }

            if (this.Rights == "FullControl")
            {
                return FileSystemRights.FullControl;
            }

            return null;
        }
    }
}
