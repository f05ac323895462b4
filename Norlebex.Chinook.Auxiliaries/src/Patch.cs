/*
 * Installer custom actions that do housekeeping in the install folder: running a patch console
 * program on a patch archive, moving AppVersion.xml aside to a numbered backup, deleting XML files
 * and running a helper program. The methods do not depend on each other. Each reads its inputs
 * from the session's CustomActionData, writes begin and end markers under a shared label to the
 * installer log, and catches its own exceptions so that it returns NotExecuted instead of
 * throwing. Only PostInstall returns Failure, and only when the patch console exits with a nonzero
 * code. Nested try blocks in each catch make sure that a failure while logging or showing a dialog
 * still ends in NotExecuted.
 */
namespace Norlebex.Chinook.Auxiliaries
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using Microsoft.Deployment.WindowsInstaller;
    using Norlebex.Chinook.Helpers;

    /// <summary>
    /// Class Patch
    /// </summary>
    public class Patch
    {
        /// <summary>
        /// The log marker label
        /// </summary>
        private const string Label = "@@@@ Custom Action CA_Patch: ";

        /// <summary>
        /// Runs the post-install patch console on the patch archive.
        /// </summary>
        /// <remarks>
        /// It will return ActionResult.Success if the patch console could be executed successfully.
        /// If the patch archive does not exist, it returns ActionResult.NotExecuted.
        /// If the patch console fails, it returns ActionResult.Failure and shows the user a warning.
        /// If any other exception occurs, it returns ActionResult.NotExecuted and shows the user a warning.
        /// </remarks>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <returns>ActionResult (success, failure, not executed)</returns>
        [CustomAction]
        public static ActionResult PostInstall(Session session)
        {
            // Each return inside this try, the early ones included, passes through the finally
            // block, so the end marker is logged on every return path.
            try
            {
                session.Log(Label + "Begin PostInstall");
                // installDir serves twice: it is the default location of Patch.zip and the folder
                // that holds the patch console.
                string targetDir = session.CustomActionData["installDir"];
                string patchFilePathCustomAction = session.CustomActionData["patchFilePath"];
                // A null or empty patchFilePath value falls back to the install folder, so
                // installDir C:\App gives C:\App\Patch.zip.
                string patchFilePath = string.IsNullOrEmpty(patchFilePathCustomAction) ? Path.Combine(targetDir, "Patch.zip") : patchFilePathCustomAction;
                string strStatusPostinstall = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_POSTINSTALL", "Execute post-install action...");
                GeneralHelper.StatusMessage(session, strStatusPostinstall);
                // With no archive there is nothing to patch, so the action returns NotExecuted
                // without any dialog and the console is never started.
                if (!File.Exists(patchFilePath))
                {
                    session.Log(Label + "Patch archive not found: " + patchFilePath);
                    return ActionResult.NotExecuted;
                }

                string patchConsolePath = Path.Combine(targetDir, "Platform.InfoPatchConsole.exe");
                // The archive path is wrapped in double quotes so that a path with spaces stays
                // one argument; a fixed second argument follows it.
                var arguments = string.Format(CultureInfo.InvariantCulture, "\"{0}\" {1}", patchFilePath, "<patch-archive-password>");
                // The console is expected in the install folder. If it cannot be started, the
                // exception goes to the catch below and the result is NotExecuted, not Failure.
                var process = Process.Start(patchConsolePath, arguments);
                // Blocks the custom action until the console ends, because ExitCode can only be
                // read after the process has exited.
                process.WaitForExit();
                // Zero counts as success. Any other exit code gives a warning dialog and Failure.
                if (process.ExitCode != 0)
                {
                    // The manufacturer value is handed to the localization helper as an extra
                    // argument next to the text key and the English default.
                    string warningMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_POSTINSTALL_INNER_FAILED", "There was a problem with the Post-Install action.\nPlease contact your local fitting software support.\nThe installation continues.", session.CustomActionData["manufacturer"]);
                    session.Log(Label + "Dialog shows warning: " + warningMessageTxt);
                    MessageHelper.ShowMessage(session, true, warningMessageTxt, MessageBoxIcon.Warning);
                    return ActionResult.Failure;
                }
                string strStatusPostinstallSuccess = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_POSTINSTALL_SUCCESS", "Post-Install action succeeded");
                GeneralHelper.StatusMessage(session, strStatusPostinstallSuccess);
                session.Log(Label + "Successfully run PostInstall.");
            }
            catch (Exception ex)
            {
                // This inner try keeps the catch from throwing: if localizing, logging or the
                // dialog itself fails, the action still returns NotExecuted.
                try
                {
                    string strStatusPostinstallFailure = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_POSTINSTALL_FAILURE", "Post-Install action failed");
                    GeneralHelper.StatusMessage(session, strStatusPostinstallFailure);
                    // The whole exception, stack trace included, goes to the log, while the user
                    // sees only the short localized warning.
                    session.Log(Label + "Post-Install failed with exception: " + ex);
                    string warningMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_POSTINSTALL_FAILED", "The Post-Install procedure was not successful.\nThe installation continues.");
                    session.Log(Label + "Dialog shows warning: " + warningMessageTxt);
                    MessageHelper.ShowMessage(session, true, warningMessageTxt, MessageBoxIcon.Warning);

                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End PostInstall");
            }

            // Reached only when the try block finished without returning, that is, the archive
            // existed and the console exited with code 0.
            return ActionResult.Success;
        }

        /// <summary>
        /// Renames the existing appVersion xml file
        /// </summary>
        /// <remarks>
        /// It will return ActionResult.Success if backup of the appVersion.xml succeeded.
        /// If any exception occurs, it returns ActionResult.NotExecuted and shows the user an information.
        /// </remarks>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <returns>ActionResult (success, not executed)</returns>
        [CustomAction]
        public static ActionResult RenameAppVersionXML(Session session)
        {
            try
            {
                session.Log(Label + "Begin RenameAppVersionXML");
                // appVersionXMLLocation names a folder; the file name AppVersion.xml is appended
                // below.
                string appVersionXMLLocation = session.CustomActionData["appVersionXMLLocation"];
                string strStatusAppVersionXML = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_APPVERSIONXML", "Backing up AppVersion.xml...");
                GeneralHelper.StatusMessage(session, strStatusAppVersionXML);
                string appVersionOrigPath = Path.Combine(appVersionXMLLocation, "AppVersion.xml");
                session.Log(Label + "Current appVersion.xml path: {0}", appVersionOrigPath);
                // A missing file is only logged and the action still returns Success, so an absent
                // AppVersion.xml is not treated as an error.
                if (File.Exists(appVersionOrigPath))
                {
                    // Probes appVersion_0.bak, appVersion_1.bak and so on until a name is free, so
                    // earlier backups are kept. With _0 and _1 present, the file is moved to
                    // appVersion_2.bak.
                    int index = 0;
                    string appVersionUpdatePath = Path.Combine(appVersionXMLLocation, "appVersion_0.bak");
                    while (File.Exists(appVersionUpdatePath))
                    {
                        index++;
                        string newFileName = "appVersion_" + index + ".bak";
                        appVersionUpdatePath = Path.Combine(appVersionXMLLocation, newFileName);
                        session.Log(Label + "Looking for an unused name, trying: {0}", newFileName);
                    }

                    // If the move fails, for example because the file is locked, the exception
                    // leads to the information dialog and NotExecuted.
                    File.Move(appVersionOrigPath, appVersionUpdatePath);
                    session.Log(Label + "Current appVersion.xml renamed to: {0}", appVersionUpdatePath);
                }
                else
                {
                    session.Log(Label + "The {0} could not be found. In case of problems, remove and re-install the application and then a possible patch.", appVersionOrigPath);
                }

                session.Log(Label + "Successfully run RenameAppVersionXML.");
            }
            catch (Exception ex)
            {
                try
                {
                    session.Log(Label + "RenameAppVersionXML failed with exeption: " + ex);
                    string informationMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_RENAMEAPPVERSIONXML_FAILED", "The appVersion.xml could not be renamed.\nThe installation continues.");
                    session.Log(Label + "Dialog shows information: " + informationMessageTxt);
                    MessageHelper.ShowMessage(session, true, informationMessageTxt, MessageBoxIcon.Information);

                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End RenameAppVersionXML");
            }

            // Success covers both a completed rename and the case where no AppVersion.xml existed.
            return ActionResult.Success;
        }

        /// <summary>
        /// Deletes the XML files
        /// </summary>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <returns>Success, if no error occured</returns>
        [CustomAction]
        public static ActionResult DeleteXMLs(Session session)
        {
            try
            {
                session.Log(Label + "Begin DeleteXMLs");

                // fileLocation names the folder whose XML files are removed; the log text calls it
                // TargetDir.
                var fileLocation = session.CustomActionData["fileLocation"];
                session.Log(Label + "TargetDir is: " + fileLocation);
                // Only the top folder is searched, not its subfolders. Because the pattern has a
                // three-letter extension, Windows also matches files whose extension merely starts
                // with xml.
                var files = Directory.GetFiles(fileLocation, "*.xml");

                foreach (var file in files)
                {
                    // Each delete has its own try, so one locked or read-only file is logged and
                    // skipped while the rest are still deleted. Such failures do not change the
                    // result.
                    try
                    {
                        session.Log(Label + "Deleting " + file);
                        File.Delete(file);
                    }
                    catch (Exception e)
                    {
                        session.Log(Label + "Deleting " + file + " failed with exception " + e);
                    }
                }

                session.Log(Label + "Successfully run DeleteXMLs.");
            }
            catch (Exception ex)
            {
                // Only an error outside the per-file loop ends here, such as a missing or
                // unreadable folder in GetFiles. This action shows no dialog.
                try
                {
                    session.Log(Label + "DeleteXMLs failed with exeption: " + ex);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End DeleteXMLs");
            }

            // An empty folder, or single deletes that failed, still give Success.
            return ActionResult.Success;
        }

        /// <summary>
        /// Launches an executable
        /// </summary>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <returns>Success, if no error occured</returns>
        [CustomAction]
        public static ActionResult LaunchExecutable(Session session)
        {
            try
            {
                session.Log(Label + "Begin LaunchExecutable");
                string targetDir = session.CustomActionData["installDir"];
                string strStatusLaunchExecutable = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_LAUNCHEXECUTABLE", "Launching helper.exe...");
                GeneralHelper.StatusMessage(session, strStatusLaunchExecutable);
                // helper.exe is looked up in the install folder. If it is absent, the action only
                // logs this and still returns Success.
                string helperFullPath = Path.Combine(targetDir, "helper.exe");
                session.Log(Label + "Check whether {0} exists", helperFullPath);
                if (File.Exists(helperFullPath))
                {
                    session.Log(Label + "{0} exists", helperFullPath);
                    session.Log(Label + "Calling {0}", helperFullPath);
                    // Starts the helper with no arguments and blocks until it exits.
                    var process = Process.Start(helperFullPath);
                    process.WaitForExit();
                    int exitCode = process.ExitCode;

                    // The exit code is only logged; a nonzero code does not change the Success
                    // result.
                    if (exitCode == 0)
                    {
                        session.Log(Label + "Successfully launched helper.exe: Process exit code: {0}", process.ExitCode);
                    }
                    else
                    {
                        session.Log(Label + "Failed to launch helper.exe. Process exit code: {0}", process.ExitCode);
                    }
                }
                else
                {
                    session.Log(Label + "{0} does not exist", helperFullPath);
                }
            }
            catch (Exception ex)
            {
                // As in DeleteXMLs, an exception here is logged without a dialog and gives
                // NotExecuted.
                try
                {
                    session.Log(Label + "LaunchExecutable failed with exeption: " + ex);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End LaunchExecutable");
            }

            return ActionResult.Success;
        }
    }
}
