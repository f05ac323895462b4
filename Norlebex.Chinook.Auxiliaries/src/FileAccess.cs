using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Chinook.Helpers;

namespace Norlebex.Chinook.Auxiliaries
{
    public class FileAccess
    {
        private const string Label = "@@@@ Custom Action CA_Auxiliaries: ";

        [CustomAction]
        public static ActionResult GrantFileAccess(Session session)
        {
            try
            {
                // try to set ACL [of everyone] to full control for file [filename]
                var hiProIniPath = Path.Combine(Environment.GetEnvironmentVariable("windir"), "HiPro.ini");
                var hiProIni = new DirectoryInfo(hiProIniPath);
                var accessControl = hiProIni.GetAccessControl();

                accessControl.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.NoPropagateInherit, AccessControlType.Allow));

                hiProIni.SetAccessControl(accessControl);

                session.Log(Label + @"User 'Everyone' with permission full control added to the ACL of file {0}.", hiProIniPath);
                session.Log(Label + "GrantFileAccess finished successfully.");
            }
            catch (Exception e)
            {
                // Catch all exceptions and do nothing, just record in the installer log. 
                // This prevents the installer from throwing a Custom Action DLL returned error (when exiting with errors 'return ActionResult.Failure')
                // In most cases this resulted to unuseable setup because the Rollback CA was launched before the copy of all applications were finalized.
                // And the custom action cannot be marked with msidbCustomActionTypeContinue because In Remote / MSBuild these actions are not imported the continue option. (MCS licensing failed)

                try
                {
                    session.Log(Label + "GrantFileAccess failed with exception: " + e); // e.ToString() prints the stack trace of exception as well

                    // MessageBox.Show does not work here: causes the rollback of the entire installation...!
                    
                    var message = LocalizationHelper.GetLocalizedString(session, false, "STR_GRANTFILEACCESS_FAILED", 
                        @"Please make sure that the user 'Everyone' has permission 'Full control' for the file C:\Windows\HiPro.ini.");                   
                    session.Log(Label + "Dialog shows warning: " + message);
                    MessageHelper.ShowMessage(session, false, message, System.Windows.Forms.MessageBoxIcon.Warning);
					
                    return ActionResult.Success;
                }
                catch
                {
                    return ActionResult.Success;
                }
            }
            finally
            {
                session.Log(Label + "End GrantFileAccess");
            }

            return ActionResult.Success;
        }
    }
}
