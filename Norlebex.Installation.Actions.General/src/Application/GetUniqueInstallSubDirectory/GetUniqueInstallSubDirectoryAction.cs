/*
 * Derives the name of the installation's data subdirectory from INSTALLDIR and publishes it as
 * UniqueInstallSubDir. On any exception it logs the error, shows a localized dialog naming the
 * manufacturer and returns Failure.
 */
using System;
using System.IO;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;
using ActionResult = Microsoft.Deployment.WindowsInstaller.ActionResult;

namespace Norlebex.Installation.Actions.General.Application.GetUniqueInstallSubDirectory
{
    public class GetUniqueInstallSubDirectoryAction : ICustomAction
    {
        [InputParameter("INSTALLDIR", Required = true)]
        public string InstallationDirectory { get; set; }

        [InputParameter("Manufacturer", Required = false)]
        public string Manufacturer { get; set; }

        [OutputParameter("UniqueInstallSubDir")]
        public string UniqueInstallationDirectory { get; set; }

        public ActionResult Execute(IActionContext context)
        {
            string uniqueInstallDirectory;

            try
            {
                uniqueInstallDirectory = GetLastFolderOfPath(InstallationDirectory);
                context.InfoFormat("UniqueInstallSubDirectory is {0}", uniqueInstallDirectory);
                UniqueInstallationDirectory = uniqueInstallDirectory;
            }
            catch (Exception exception)
            {
                context.ErrorFormat("Error in GetUniqueInstallSubDirectoryAction: {0}", exception);
                context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageGetUniqueInstallSubDirectoryActionFailed);
                context.ShowMessage(LocalizationIds.MessageGetUniqueInstallSubDirectoryActionFailed, MessageIconType.Error, Manufacturer);
                return ActionResult.Failure;
            }
            return ActionResult.Success;
        }

        /// <summary>
        /// Returns the name of the directory that Directory.GetParent reports. For "C:\App\Data\"
        /// with its trailing separator that is "Data", while "C:\App\Data" without it gives "App".
        /// A root such as "C:\" has no parent, so the null result throws and Execute reports
        /// Failure.
        /// </summary>
        private string GetLastFolderOfPath(string path)
        {
            return Directory.GetParent(path).Name;
        }
    }
}
