using System;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Norlebex.Chinook.Helpers;

namespace Norlebex.Chinook.Auxiliaries
{
    public class ChangeAddRemoveProgramInfo
    {
        private const string Label = "@@@@ Custom Action CA_Auxiliaries: ";

        [CustomAction]
        public static ActionResult ChangeARPInfo(Session session)
        {
            try
            {
                session.Log(Label + "Begin ChangeARPInfo");
                var statusMessage = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_CHANGEARPINFO"
                    , @"Updating ARP Info...");
                GeneralHelper.StatusMessage(session, statusMessage);

                string prodCode = session.CustomActionData["prodCode"];
                string installDir = session.CustomActionData["installDir"];
                string orgProdName = session.CustomActionData["orgProdName"];
                string appVersion = session.CustomActionData["appVersion"]; // e.g. 1.5.8
                string appBuildNumber = session.CustomActionData["appBuildNumber"]; // e.g. 38619

                string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + prodCode;
                session.Log(Label + "Path to AddRemoveSofware info is: " + key);

                // Get and construct new Comment for ARP:
                string location = @"Location:" + installDir;
                session.Log(Label + "Write ARP comment: " + location);

                // Overwrite ARP-entry DisplayVersion with Build Number for Production, ProGo, ProLab or InternalVersions:
                string buildNumber = appVersion + @"." + appBuildNumber;

                string commentARPEntry = @"Comments";
                string displayVersionARPEntry = @"DisplayVersion";

                var registry = Registry.LocalMachine;
                registry = registry.OpenSubKey(key, true);

                // Change 'Comment's value:
                registry.SetValue(commentARPEntry, location);

                if (orgProdName == "Elroto Target [Production]" || orgProdName == "Elroto Target [ProGo]" || orgProdName == "Elroto Target [ProLab]" || orgProdName == "Elroto Target [Internal]")
                {
                    // Change 'Version's value:
                    session.Log(Label + "This is a Production, ProGo, ProLab or Internal version. Overwrite Display version with " + buildNumber);
                    registry.SetValue(displayVersionARPEntry, buildNumber);
                }

                registry.Close();

                session.Log(Label + "Successfully changed ARP info.");
            }
            catch (Exception e)
            {
                // Catch all exceptions and do nothing, just record in the installer log. 
                // This prevents the installer from throwing a Custom Action DLL returned error (when exiting with errors 'return ActionResult.Failure')
                // In most cases this resulted to unuseable setup because the Rollback CA was launched before the copy of all applications were finalized.
                // And the custom action cannot be marked with msidbCustomActionTypeContinue because In Remote / MSBuild these actions are not imported the continue option. (MCS licensing failed)

                try
                {
                    session.Log(Label + "ChangeARP info failed with exeption: " + e); // e.ToString() prints the stack trace of exception as well
                    string message = LocalizationHelper.GetLocalizedString(session, true, "STR_CHANGEARPINFO_FAILED", "The ARP info was not updated successfully.\n" +
                        "The installation continues.");
                    session.Log(Label + "Dialog shows information: " + message);
                    MessageHelper.ShowMessage(session, true, message, System.Windows.Forms.MessageBoxIcon.Information);
                    return ActionResult.NotExecuted;		
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End ChangeARPInfo");
            }

            return ActionResult.Success;
        }
    }
}
