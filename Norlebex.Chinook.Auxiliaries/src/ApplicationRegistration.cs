/*
 * Registers or unregisters the installed application as a COM local server from a Windows
 * Installer custom action, by running its executable hidden with /regserver or /unregserver and
 * reading every input from CustomActionData. After a registration run it reads the default value
 * of HKEY_CLASSES_ROOT\CLSID\{guid}\LocalServer32 and compares that path with the expected
 * executable path. A non-zero exit code or a failed check only shows a dialog, and the action
 * still returns Success. A missing executable or an exception during registration returns Failure,
 * or NotExecuted when cARollbackOff is "1". Problems during unregistration end in NotExecuted,
 * except when the catch handler itself throws, which returns Failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Norlebex.Chinook.Helpers;

namespace Norlebex.Chinook.Auxiliaries
{
    public class ApplicationRegistration
    {
        /// <summary>
        /// Prefix put in front of the log lines so this action's entries can be picked out of the
        /// installer log.
        /// </summary>
        private const string Label = "@@@@ Custom Action CA_Auxiliaries: ";

        /// <summary>
        /// The return value tells the installer how to go on: Success after a normal run, Failure
        /// to roll back the installation, and NotExecuted to continue without counting the action
        /// as failed.
        /// </summary>
        [CustomAction]
        public static ActionResult AppRegistration(Session session)
        {
            // These four reads come before the try block, so the catch handler can still use
            // register and cARollbackOff; an exception thrown by one of these reads leaves the
            // method without reaching that handler.
            var cARollbackOff = session.CustomActionData["cARollbackOff"];
            var register = session.CustomActionData["register"];
            var appExe = session.CustomActionData["appExe"];
            var appGuid = session.CustomActionData["appGUID"];

            try
            {
                session.Log(Label + "Begin AppRegistration");

                // This read is inside the try block, so a problem with installDir is handled by
                // the catch block, which treats it like any other exception.
                var installDir = session.CustomActionData["installDir"];
                var appPath = Path.Combine(installDir, appExe);
                bool reg = false;
                // Only the exact string "1" selects registration; any other value, including an
                // empty string, takes the unregistration path.
                if (register == "1")
                {
                    reg = true;
                }

                // When the executable is absent, nothing is launched and the else branch below
                // decides the result.
                if (File.Exists(appPath))
                {
                    var cmdLine = new StringBuilder();
                    if (reg)
                    {
                        var statusMessage = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_APPREGISTRATION"
                            , @"Registering application...");
                        GeneralHelper.StatusMessage(session, statusMessage);
                        // The switch is appended with a leading space, so Arguments becomes "
                        // /regserver" or " /unregserver"; the space has no effect on how the
                        // argument is parsed.
                        cmdLine.Append(@" /regserver");
                    }
                    else
                    {
                        var statusMessage = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_APPUNREGISTRATION"
                            , @"Unregistering application...");
                        GeneralHelper.StatusMessage(session, statusMessage);
                        cmdLine.Append(@" /unregserver");
                    }
                    var startInfo = new ProcessStartInfo(appPath);
                    startInfo.Arguments = cmdLine.ToString();
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    session.Log(Label + "Calling {0} {1}", appPath, cmdLine.ToString());

                    // WaitForExit blocks the action until the executable finishes, so ExitCode can
                    // be read and the registry check below sees the result of this run.
                    var myProcess = Process.Start(startInfo);
                    myProcess.WaitForExit();

                    // Only exit code 0 counts as success; any other code shows a warning for
                    // registration or an information box for unregistration, and execution then
                    // falls through to the final Success.
                    if (myProcess.ExitCode == 0)
                    {
                        if (reg)
                        {
                            session.Log(Label + "Successfully launched application registration: Process exit code: {0}", myProcess.ExitCode);
                        }
                        else
                        {
                            session.Log(Label + "Successfully unregistered the application.");
                        }
                    }
                    else
                    {
                        if (reg)
                        {
                            session.Log(Label + "Failed to launch registration process. Process exit code: {0}", myProcess.ExitCode);
                            var message = LocalizationHelper.GetLocalizedString(session, true, "STR_APPREGISTRATION_FAILED",
                                "The registration of the application seems to have failed." + "\n" +
                                "The installation continues.");
                            session.Log(Label + "Dialog shows warning: " + message);
                            MessageHelper.ShowMessage(session, true, message, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                        else
                        {
                            session.Log(Label + "Failed to launch unregistration process. Process exit code: {0}", myProcess.ExitCode);
                            var message = LocalizationHelper.GetLocalizedString(session, true, "STR_APPUNREGISTRATION_FAILED",
                                "The unregistration of the application seems to have failed." + "\n" +
                                "The uninstallation continues.");
                            session.Log(Label + "Dialog shows information: " + message);
                            MessageHelper.ShowMessage(session, true, message, System.Windows.Forms.MessageBoxIcon.Information);
                        }
                    }


                    // The registry check runs after every registration run, whatever the exit code
                    // was, so a failed run can show two warnings.
                    if (reg)
                    {
                        session.Log("@@@@ Custom Action CA_Auxiliaries: Basic registration check... ");

                        // Check server registration:
                        // This does not check whether the application is registered correctly in the registry.
                        // But it will at least fail if the server is not registered at all.
                        bool isRegistered = false;
                        var registryRoot = Registry.ClassesRoot;

                        // The braces are added here, so appGUID must come without them; for
                        // example, the value X gives the key CLSID\{X}\LocalServer32 under
                        // HKEY_CLASSES_ROOT.
                        if (!String.IsNullOrEmpty(appGuid))
                        {
                            // HKEY_CLASSES_ROOT\CLSID\{F70FE211-0C44-4DDE-8C95-8DFAC1215148}\LocalServer32
                            string registryKeyToBeVerified = "CLSID\\{" + appGuid + "}\\LocalServer32";
                            session.Log(Label + "Registry key to be verified:  {0}", registryKeyToBeVerified);

                            // OpenSubKey returns null when the key is missing, which leaves
                            // isRegistered false.
                            var serverKey = registryRoot.OpenSubKey(registryKeyToBeVerified);
                            if (serverKey != null)
                            {
                                // GetValue with an empty name reads the key's default value, which
                                // holds the server's command line.
                                var serverExeFile = serverKey.GetValue(string.Empty);
                                if (serverExeFile != null)
                                {
                                    // Trim('"') removes quotes only at both ends, so a stored
                                    // value such as "C:\App\x.exe" becomes C:\App\x.exe; a value
                                    // with arguments after the quoted path keeps them and will not
                                    // match.
                                    session.Log(Label + "The value of the registry key is: {0}", serverExeFile.ToString().Trim('\"'));
                                    session.Log(Label + "The expected value is: {0}", appPath);

                                    if (!String.IsNullOrEmpty(serverExeFile.ToString()))
                                    {
                                        // FileInfo turns the text into a full path, so a relative
                                        // value is resolved against the process's current
                                        // directory before the comparison.
                                        FileInfo fileFromRegistryEntry = new FileInfo(serverExeFile.ToString().Trim('\"'));

                                        var fileFromProperties = new FileInfo(appPath);

                                        // Directory is null only for a root path; in that case
                                        // neither log message is written and the check counts as
                                        // failed.
                                        if (fileFromRegistryEntry.Directory != null && fileFromProperties.Directory != null)
                                        {
                                            // The backslash trim and the invariant
                                            // case-insensitive compare make, for example,
                                            // c:\app\x.exe and C:\APP\X.EXE count as the same
                                            // path.
                                            var pathFromRegistryEntry = fileFromRegistryEntry.FullName.TrimEnd(new[] { '\\' });
                                            var pathFromProperties = fileFromProperties.FullName.TrimEnd(new[] { '\\' });

                                            // Check if both are identical:
                                            if (String.Compare(pathFromRegistryEntry, pathFromProperties, StringComparison.InvariantCultureIgnoreCase) == 0)
                                            {
                                                isRegistered = true;
                                                session.Log(Label + "The paths are identical. Registration seems to be OK.");
                                            }
                                            else
                                            {
                                                session.Log(Label + "The paths seem to differ, registration might have failed.");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    session.Log(Label + "The value of the registry key is not defined, registration might have failed.");
                                }
                            }
                            else
                            {
                                session.Log(Label + "The the registry key does not exist, registration might have failed.");
                            }
                        }
                        else
                        {
                            session.Log(Label + "The appliction GUID could not be determined, registration might have failed.");
                        }

                        // Every failed branch above leaves isRegistered false and produces this
                        // single warning; the action still returns Success.
                        if (!isRegistered)
                        {
                            var message = LocalizationHelper.GetLocalizedString(session, true, "STR_APPREGISTRATION_CHECK_FAILED",
                                "The verification of the application registration failed." + "\n" +
                                "The installation continues.");
                            session.Log(Label + "Dialog shows warning: " + message);
                            MessageHelper.ShowMessage(session, true, message, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                }
                else
                {
                    // A missing executable during registration shows an error and ends the action
                    // with Failure, which makes the installer roll back.
                    if (reg)
                    {
                        session.Log(Label + "Application registration failed. {0} could not be found", appPath);
                        string message = LocalizationHelper.GetLocalizedString(session, true, "STR_APPREGISTRATION_NOFILE_ROLLBACK", "The registration of the application failed. " +
                            "The application file could not be found.\nWe are sorry but the installation has to be canceled.\n" +
                            "Please reboot the PC and retry.\n\n" +
                            "In case the problem persists, please contact your\nlocal support person.", 
                            session.CustomActionData["appExe"], session.CustomActionData["manufacturer"]);
                        session.Log(Label + "Dialog shows error: " + message);
                        MessageHelper.ShowMessage(session, true, message, System.Windows.Forms.MessageBoxIcon.Error);

                        // With rollback turned off, the same error returns NotExecuted, so the
                        // installation continues even though registration did not happen.
                        if (cARollbackOff == "1")
                        {
                            session.Log(Label + "Installation rollback is turned off");
                            return ActionResult.NotExecuted;
                        }

                        return ActionResult.Failure;
                    }

                    // During unregistration a missing executable is only reported, and NotExecuted
                    // lets the uninstallation continue.
                    session.Log(Label + "Application unregistration failed. {0} could not be found", appPath);
                    string message2 = LocalizationHelper.GetLocalizedString(session, true, "STR_APPUNREGISTRATION_NOFILE", "The unregistration of the application failed.\n" +
                        "The application file could not be found.\n" +
                        "The uninstallation continues.",
                        session.CustomActionData["appExe"]);
                    session.Log(Label + "Dialog shows information: " + message2);
                    MessageHelper.ShowMessage(session, true, message2, System.Windows.Forms.MessageBoxIcon.Information);
                    return ActionResult.NotExecuted;
                }
            }
            catch (Exception e)
            {
                // Catch all exceptions and do nothing, just record in the installer log. 
                // This prevents the installer from throwing a Custom Action DLL returned error (when exiting with errors 'return ActionResult.Failure')
                // In most cases this resulted to unuseable setup because the Registeration CA was launched before the copy of all applications were finalized.
                // And the custom action cannot be marked with msidbCustomActionTypeContinue because In Remote / MSBuild these actions are not imported the continue option. (MCS licensing failed)

                try
                {
                    // This uses the register value read before the try block, so the branch is
                    // still known even when the exception came from reading installDir.
                    if (register == "1")
                    {
                        session.Log(Label + "AppRegistration failed while registering with exeption: " + e);

                        string message = LocalizationHelper.GetLocalizedString(session, true, "STR_APPREGISTRATION_EXCEPTION_ROLLBACK", "The registration of the application failed.\nWe are sorry but the installation has to be canceled.\n" +
                            "Please reboot the PC and retry.\n\n" +
                            "In case the problem persists, please contact your\nlocal support person.",
                            session.CustomActionData["manufacturer"]);
                        session.Log(Label + "Dialog shows error: " + message);
                        MessageHelper.ShowMessage(session, true, message, System.Windows.Forms.MessageBoxIcon.Error);

                        // As in the missing-file case, cARollbackOff set to "1" turns the Failure
                        // into NotExecuted.
                        if (cARollbackOff == "1")
                        {
                            session.Log(Label + "Installation rollback is turned off");
                            return ActionResult.NotExecuted;
                        }

                        return ActionResult.Failure;
                    }

                    session.Log(Label + "AppRegistration failed while unregistering with exeption: " + e);

                    string message2 = LocalizationHelper.GetLocalizedString(session, true, "STR_APPREGISTRATION_EXCEPTION", "The unregistration of the application failed with an exception.\n" +
                        "The uninstallation continues.");
                    session.Log(Label + "Dialog shows information: " + message2);
                    MessageHelper.ShowMessage(session, true, message2, System.Windows.Forms.MessageBoxIcon.Information);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    // If logging, localization or the dialog throws here, the action returns
                    // Failure in either mode, including during unregistration.
                    return ActionResult.Failure;
                }
            }
            finally
            {
                // The finally block writes the end entry on every exit, including the early
                // returns inside the try and catch blocks.
                session.Log(Label + "End AppRegistration");
            }

            // Reached only on the path where the executable was found, whatever its exit code or
            // the result of the registry check.
            return ActionResult.Success;
        }
    }
}
