/*
 * Decides whether an installation may go on by scanning local processes for a name fragment and
 * failing the custom action when one is found. Execute shows a start status and stores "1" or "0"
 * from IsProcessRunning in the AppRunning output. It then chooses by the UILevel input: at 5 it
 * returns Success even on a match, at 3 or 4 it shows a warning dialog and returns Failure, and at
 * any other level it logs and returns Failure. Any exception leads to an error dialog and
 * NotExecuted.
 */
namespace Norlebex.Installation.Actions.General.Application.CheckIfProcessIsRunning
{
    using System;
    using System.Diagnostics;

    using Microsoft.Deployment.WindowsInstaller;

    using Norlebex.Installation.Actions.Common;

    /// <summary>
    /// Check if a process with a given name is running.
    /// </summary>
    public class CheckIfProcessIsRunningAction : ICustomAction
    {
        #region Constants 

        /// <summary>
        /// Windows Installer UILevel 5 is full UI, and under it a running process does not stop the
        /// action.
        /// </summary>
        private const string UiLevelForInstallerShowsMessages = "5";

        #endregion

        #region Input Parameters

        [InputParameter("applicationName", Required = true)]
        public string ApplicationName { get; set; }

        [InputParameter("OrgProductName", Required = false)]
        public string OrgProductName { get; set; }

        #endregion

        #region Output Parameters

        [OutputParameter("AppRunning")]
        public string AppRunning { get; set; }

        #endregion

        #region UI Level Parameter

        [InputParameter("UILevel", Required = true)]
        public string MessageLevel { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Check if a process with a given name is running.
        /// </summary>
        /// <param name="context">
        /// Context of the CustomAction.
        /// </param>
        /// <returns>
        /// ActionResult determining if installer has to be canceled.
        /// </returns>
        public ActionResult Execute(IActionContext context)
        {
            try
            {
                // Display status
                context.Status(LocalizationIds.StatusStartCheckIfProcessIsRunning);

                // This is set before any check, so AppRunning holds the scan result even when
                // Success is returned. If the scan throws, the property keeps its previous value.
                AppRunning = this.IsProcessRunning(context, this.ApplicationName);

                if (this.ApplicationIsRunning() && this.MessageLevel != UiLevelForInstallerShowsMessages)
                {
                    if (this.ShallMessagesBeShown())
                    {
                        context.WarnFormat("Dialog shows warning: {0}", LocalizationIds.MessageProcessIsRunning, this.OrgProductName);

                        context.ShowMessage(
                            LocalizationIds.MessageProcessIsRunning,
                            MessageIconType.Warning,
                            this.OrgProductName);
                    }
                    else
                    {
                        context.InfoFormat(
                            "This installation - run with reduced or no UI - is cancelled because a running {0} process was found. Please close it and try again.",
                            this.ApplicationName);
                    }

                    return ActionResult.Failure;
                }
            }
            catch (Exception e)
            {
                context.ErrorFormat("Error in CheckIfProcessIsRunningAction: {0}", e);
                context.Status(LocalizationIds.StatusCheckIfProcessIsRunningFailed);
                context.ShowMessage(LocalizationIds.MessageCheckIfProcessIsRunningFailed, MessageIconType.Error, this.OrgProductName);
                return ActionResult.NotExecuted;
            }

            return ActionResult.Success;
        }

        #endregion

        #region Private Methods

        private bool ShallMessagesBeShown()
        {
            // 3 and 4 are the basic and reduced UI levels. Level 2, no UI, takes the logging
            // branch instead.
            return (MessageLevel == "4") || (MessageLevel == "3");
        }

        private bool ApplicationIsRunning()
        {
            return AppRunning == "1";
        }

        private string IsProcessRunning(IActionContext context, string applicationName)
        {
            var processList = Process.GetProcesses();

            foreach (var process in processList)
            {
                // This is a case-sensitive substring test on the process name without its
                // extension, so "note" matches notepad. An empty applicationName matches the first
                // process listed. A null one throws, which Execute turns into NotExecuted.
                if (process.ProcessName.Contains(applicationName))
                {
                    context.InfoFormat("Found running Process: {0} == {1}", applicationName, process.ProcessName);
                    return "1";
                }
            }

            context.InfoFormat("Did not find running '{0}' process.", applicationName);
            return "0";
        }

        #endregion
    }
}
