/*
 * Installer custom action that checks whether any process with "Target" in its name is running and
 * records the result in the AppRunning property: "1" if one is found, "0" otherwise. If such a
 * process is found and UILevel is "5", it shows a localized error and returns Failure. Any other
 * run that throws no exception returns Success. An exception is logged and shown as a warning, and
 * the action returns SkipRemainingActions instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using System.Windows.Forms;

namespace Norlebex.Chinook.Preparation
{
    public class ApplicationRunningCheck
    {
        private const string Label = "@@@@ Custom Action CA_Preparation: ";
        [CustomAction]
        public static ActionResult AppRunningCheck(Session session)
        {
            try
            {
                session.Log(Label + "Begin AppRunningCheck");

                // Set before probing, so the property holds "0" on the path where no matching
                // process is found.
                session["AppRunning"] = "0";
                session.Log(Label + "Probing for Target.exe...");
                if (IsProcessRunning("Target"))
                {
                    session.Log(Label + "Target.exe was found among the running processes.");
                    session["AppRunning"] = "1";

                    // Only UILevel "5" cancels. If a matching process is found at any other level,
                    // AppRunning stays "1" and the action falls through to Success.
                    if (session["UILevel"] == "5")
                    {
                        session.Log(Label + "This installation - run with reduced or no UI - is cancelled because a running Target.exe process was found. Please close {0} and try again.", session["OrgProductName"]);
                        if (session["UILevel"] != "2")
                        {
                            string msg = Chinook.Helpers.LocalizationHelper.GetLocalizedString(session, false, "STR_APPRUNNINGCHECK_APPOPEN", "An instance of this fitting application seems to be running.\nThe installation has to be canceled.", session["OrgProductName"]);
                            session.Log(Label + "Dialog shows error: " + msg);
                            Chinook.Helpers.MessageHelper.ShowMessage(session, false, msg, MessageBoxIcon.Error);
                        }
                        session.Log(Label + "Successfully run AppRunningCheck.");
                        // Failure stops the installation here, and the finally block still logs
                        // the end line.
                        return ActionResult.Failure;
                    }
                }
                else
                {
                    session.Log(Label + "Target.exe is not running. All is well.");
                }
                session.Log(Label + "Successfully run AppRunningCheck.");
            }
            catch (Exception exc)
            {
                // The nested try covers the case where logging, localization or the dialog itself
                // throws: the inner catch still returns SkipRemainingActions, so no exception
                // leaves the custom action.
                try
                {
                    session.Log(Label + "AppRunningCheck failed with exception: " + exc);
                    string warning = Chinook.Helpers.LocalizationHelper.GetLocalizedString(session, false, "STR_APPRUNNINGCHECK_FAILED", "Please make sure the application is not running, otherwise the\ninstallation might not be successful.", session["OrgProductName"]);
                    session.Log(Label + "Dialog shows warning: " + warning);
                    Chinook.Helpers.MessageHelper.ShowMessage(session, false, warning, MessageBoxIcon.Warning);
                    return ActionResult.SkipRemainingActions;  // Don't throw an exception. Let the installation proceed (however, it probably will fail).
                }
                catch
                {
                    return ActionResult.SkipRemainingActions;  // Don't throw an exception. Let the installation proceed (however, it probably will fail).
                }
            }
            finally
            {

                session.Log(Label + "End AppRunningCheck");
            }

            return ActionResult.Success;
        }
        /// <summary>
        /// Each process name, which has no extension, is tested with a case-sensitive substring
        /// match. "Target" also matches a name like "MyTargetTool", but not "target". The method
        /// returns on the first hit.
        /// </summary>
        private static bool IsProcessRunning(string processName)
        {
            foreach (var processNameItem in Process.GetProcesses())
            {
                if (processNameItem.ProcessName.Contains(processName))
                {
                    return true;
                }
            }
            return false;
        }


    }

}
