/*
 * Provides Windows Installer custom actions that register and unregister a fitting module with
 * Noah by running helper executables and reading their exit codes. One immediate action turns the
 * Manufacturer property into a packed module ID and a legacy ID stored as session properties. The
 * other actions read their inputs from CustomActionData, as deferred custom actions must. They run
 * UpdNoah.exe, or run NoahModuleInst.exe twice: once for the module and once for its group or
 * super module, in that order for both install and uninstall. The manufacturer and local ID
 * constants must match between registration and unregistration. Each action logs Begin and End
 * lines with the same prefix, posts localized progress text, and maps each failure to Failure,
 * NotExecuted or SkipRemainingActions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Text;
using Microsoft.Deployment.WindowsInstaller;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Norlebex.Chinook.Helpers;
using System.Security.AccessControl;


namespace Norlebex.Chinook.Noah
{
    /// <summary>
    /// Holds only static custom action entry points and constants, so no state carries over between
    /// calls; each action gets everything it needs from its Session.
    /// </summary>
    public class NoahUtilities
    {
        /// <summary>
        /// Prefix for every log line written by these actions, so their entries can be found by
        /// searching the installer log.
        /// </summary>
        const string Label = "@@@@ Custom Action CA_Noah: ";


        // Set the right NoahModuleIds depending on the desired manufacturer
        // This action should run before installation

        private const short ManufacturerIDRalviza = 185;
        /// <summary>
        /// Manufacturer IDs: 185 is chosen only when the manufacturer is exactly "Ralviza"; 5 is
        /// the fallback for every other value. These two constants are the only manufacturer IDs
        /// any action here passes to Noah.
        /// </summary>
        private const short ManufacturerIDElroto = 5;
        /// <summary>
        /// Local ID of the module itself, used in the packed noahModuleId, in the /ModuleLocalID of
        /// module registration and unregistration, and as the second entry of the super module's
        /// /SubModules list.
        /// </summary>
        private const short ModuleLocalID = 200;
        /// <summary>
        /// Local ID of the group or super module. It is passed when registering the group with
        /// /Do:Group and when removing it with /CheckSubModules, so both actions must keep using
        /// the same value.
        /// </summary>
        private const short SModuleLocalID = 102;


        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Immediate action that reads session properties directly and writes noahModuleId and
        /// legacyNoahModuleId back into the session for later actions to use. On success it returns
        /// Success. On an exception it may show a dialog and then returns Failure, or NotExecuted
        /// when CAROLLBACKOFF is "1".
        /// </summary>
        [CustomAction]
        public static ActionResult SetNoahModuleIds(Session session)
        {
            // These three properties are read before the try block so that the catch block can
            // still test NOAHINSTALLATION and CAROLLBACKOFF and pass the manufacturer to the
            // localized message.
            string noahInstallation = session["NOAHINSTALLATION"];
            string maker = session["Manufacturer"];
            string rollbackOff = session["CAROLLBACKOFF"];

            try
            {
                // Log begin
                session.Log(Label + "Begin SetNoahModuleIds");

                // This reads the same Manufacturer property as maker above; only this copy drives
                // the ID choice.
                string companyName = session["Manufacturer"];
                short manufacturerId;
                // Only the exact, case-sensitive "Ralviza" selects 185. An empty, null or
                // misspelled Manufacturer property silently falls through to the Elroto ID.
                switch (companyName)
                {
                    case "Ralviza":
                        manufacturerId = ManufacturerIDRalviza;
                        break;
                    default:
                        manufacturerId = ManufacturerIDElroto;
                        break;
                }

                // The manufacturer ID goes in the upper 16 bits and the module local ID in the
                // lower 16, so both fit in one int. Ralviza gives 185 << 16 | 200 = 12124160 +
                // 200 = 12124360, and any other maker gives 5 << 16 | 200 = 327680 + 200 = 327880.
                // Both parts are positive shorts below 65536, so the OR never overlaps and the
                // result never overflows an int.
                int combinedId = manufacturerId << 16 | ModuleLocalID;
                // Formatting with the invariant culture writes plain digits such as "327880",
                // whatever the machine's regional settings are.
                session["noahModuleId"] = combinedId.ToString(CultureInfo.InvariantCulture);
                session.Log(Label + "noahModuleId is: {0}", combinedId);

                // The legacy ID is a fixed literal that does not depend on the manufacturer, so
                // both makers get the same legacyNoahModuleId.
                session["legacyNoahModuleId"] = 327801.ToString(CultureInfo.InvariantCulture);
                session.Log(Label + "legacyNoahModuleId is: {0}", 327801);

                session.Log(Label + "Successfully run SetNoahModuleIds.");
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                // The handler has its own try so that a failure while logging, localizing or
                // showing the dialog cannot escape the custom action; any such failure ends in
                // NotExecuted.
                try
                {
                    session.Log(Label + "SetNoahModuleIds failed with exception: " + ex);

                    // The error dialog is shown only when NOAHINSTALLATION is exactly "1". For any
                    // other value, including an unset property, the failure is only logged.
                    if (noahInstallation == "1")
                    {
                        // The second argument to GetLocalizedString is false here, while the
                        // deferred actions below pass true. The manufacturer is passed as the
                        // final argument.
                        string mess = LocalizationHelper.GetLocalizedString(session, false, "STR_SETNOAHMODULEIDS_ROLLBACK","The Noah module IDs could not be set.\nWe are sorry but the installation has to be canceled.\n" +
                            "Please reboot your PC and retry.\n\nIn case the problem persists, please contact your\nlocal fitting software support person.", maker);
                        session.Log(Label + "Dialog shows error: {0}", mess);
                        MessageHelper.ShowMessage(session, false, mess, MessageBoxIcon.Error);
                    }
                    // When CAROLLBACKOFF is "1", the action returns NotExecuted instead of
                    // Failure, and the log records that rollback is turned off. Any other value
                    // returns Failure, which the installer treats as a failed custom action.
                    if (rollbackOff == "1")
                    {
                        session.Log(Label + "Installation rollback is turned off");
                        return ActionResult.NotExecuted;
                    }
                    return ActionResult.Failure;
                }
                catch
                {
                    // This is the last fallback if the error handling itself throws. It ignores
                    // the rollback setting and always returns NotExecuted.
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                // The finally block runs after every return above, including those in the catch,
                // so each Begin log line has a matching End line.
                session.Log(Label + "End SetNoahModuleIds");
            }
        }

        // Executes UpdNoah.exe
        // This action should run before installation

        [CustomAction]
        public static ActionResult NoahUpdate(Session session)
        {
            // Reading the rollback flag from CustomActionData before the try lets both the
            // missing-file branch and the catch block test it. Only the exact string "1" counts as
            // rollback turned off.
            string rollback = session.CustomActionData["cARollbackOff"];

                        try
            {
                // Log begin
                session.Log(Label + "Begin NoahUpdate");

                // Status Update
                string statusmsg = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAH_UPDATE", "Updating Noah ManufacturerIDs...");
                // The progress text is posted before the file check, so the user sees it even if
                // UpdNoah.exe turns out to be missing.
                Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg);

                // UpdNoah.exe is looked for directly in the supportDir value. A missing file is
                // treated as an error, not skipped.
                string noahDir = session.CustomActionData["supportDir"];
                string noahApplPath = Path.Combine(noahDir, "UpdNoah.exe");
                // Only the presence of the file is checked. Whether it actually runs is found out
                // from its exit code after it finishes.
                if (File.Exists(noahApplPath))
                {
                    // CreateNoWindow takes effect only when UseShellExecute is false, which is why
                    // both are set together so the tool runs without a console window.
                    Process process = new Process();
                    process.StartInfo.FileName = noahApplPath;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process.StartInfo.UseShellExecute = false;

                    session.Log(Label + "Updating Noah's globob.stg: {0}", noahApplPath);
                    // Start followed by WaitForExit blocks this action, with no timeout, until
                    // UpdNoah.exe ends. ExitCode can only be read after that.
                    process.Start();
                    process.WaitForExit();
                    // Exit code 0 is the only success. Any other code gives a warning and
                    // NotExecuted, and the install goes on whatever the rollback setting is.
                    if (process.ExitCode == 0)
                    {
                        //Status Update
                        string statusmsg_ok = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHUPDATE_SUCCESSFUL", "NOAH ManufacturerID update -> Successful");
                        Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_ok);

                        session.Log(Label + "Process exit code: {0}", process.ExitCode);
                        session.Log(Label + "Update Noah ManufacturerIDs completed successfully!");

                    }
                    else
                    {
                        //Status Update
                        string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHUPDATE_FAILED", "NOAH ManufacturerID update -> Failed");
                        Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);

                        session.Log(Label + "Process exit code: {0}", process.ExitCode);
                        session.Log(Label + "Update Noah ManufacturerIDs failed! Skipping remaining actions...");

                        // This is a warning with an exclamation icon, and its text tells the user
                        // that installation continues; it is not an error.
                        string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHUPDATE_FAILED", "Noah could not be updated with the ManufacturerID of this module.\n" +
                            "If the application does not appear under Noah, please uninstall it, reboot your PC and retry the installation.\n" +
                            "The installation continues.");
                        session.Log(Label + "Dialog shows warning: {0}", mess);
                        MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Exclamation);
                        // Returning here skips the Success return below, so a non-zero exit never
                        // counts as success.
                        return ActionResult.NotExecuted;
                    }
                }
                else
                {
                    //Status Update
                    string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHUPDATE_FAILED", "NOAH ManufacturerID update -> Failed");
                    // A missing UpdNoah.exe is handled more strictly than a failed run: an error
                    // dialog is shown, and Failure is returned unless rollback is turned off.
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);

                    session.Log(Label + "NoahModuleRegistration failed: " + noahApplPath + " does not exist.");

                    // The manufacturer from CustomActionData is passed as the final argument to
                    // the localized lookup, as in the catch block below.
                    string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHUPDATE_FILENOTFOUND_ROLLBACK", "UpdNoah.exe could not be found.\nPlease reboot your PC and retry the installation.\n" +
                            "Note: The standalone installation should not be affected by this problem.\n\nIn case the problem persists, please contact your\nlocal fitting software support person.", session.CustomActionData["manufacturer"]);
                    session.Log(Label + "Dialog shows error: {0}", mess);
                    MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Error);

                   // Same rule as in the catch block: "1" gives NotExecuted, and anything else
                   // gives Failure.
                   if (rollback == "1")
                    {
                        session.Log(Label + "Installation rollback is turned off");
                        return ActionResult.NotExecuted;
                    }
                    return ActionResult.Failure;
                }

                // This is reached only when UpdNoah.exe existed and exited with 0.
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception from the status, process or dialog calls ends up here. The error
                // dialog is shown before the rollback flag decides between NotExecuted and
                // Failure.
                try
                {
                    session.Log(Label + "NoahUpdate failed with exception: " + ex);

                    
                    // Check value of roll back to see wether the user wants to roll-back or not
                    string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHUPDATE_ROLLBACK", "Noah could not be updated with the ManufacturerID of this module.\n"+
                            "We are sorry but the installation has to be canceled.\n" +
                            "Please reboot your PC and retry.\n\nIn case the problem persists, please contact your\nlocal fitting software support person.", session.CustomActionData["manufacturer"]);
                    session.Log(Label + "Dialog shows error: {0}", mess);
                    MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Error);
                    if (rollback == "1")
                    {
                        session.Log(Label + "Installation rollback is turned off");
                        return ActionResult.NotExecuted;
                    }
                    return ActionResult.Failure;
                }
                catch
                {
                    // If logging or the dialog throws inside the handler, the action still returns
                    // without an exception, as NotExecuted.
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                // Log end
                session.Log(Label + "End NoahUpdate");
            }
        }

        // Executes NoahModuleInst.exe
        // This action should run after Install Floder

        [CustomAction]
        public static ActionResult NoahModuleRegistration(Session session)
        {
            // Deferred action. All inputs come from CustomActionData keys: cARollbackOff, nMIDir,
            // prodName, prodCode, distr, appGUID, manufacturer and orgProdName.
            string rollback = session.CustomActionData["cARollbackOff"];

                        try
            {
                // Log begin
                session.Log(Label + "Begin NoahModuleRegistration");

                // Status Update
                string statusmsg_init = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_INIT", "NOAH Registration -> Initializing...");
                Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_init);

                // NoahModuleInst.exe runs twice from this directory, and it is also where the
                // tool's log file is expected and renamed after each run.
                string nMIDir = session.CustomActionData["nMIDir"];
                string noahApplPath = Path.Combine(nMIDir, "NoahModuleInst.exe");
                // If the executable is missing, neither registration step runs and the else branch
                // below reports the error.
                if (File.Exists(noahApplPath))
                {
                    //Register module App.Web.Fitting.Noah: Module and Super module
                    string prodName = session.CustomActionData["prodName"];
                    string prodCode = session.CustomActionData["prodCode"];
                    string distr = session.CustomActionData["distr"];
                    // The same appGUID is used as the ModuleGUID for both the module and the
                    // group, whichever maker is chosen.
                    string appGUID = session.CustomActionData["appGUID"];

                    // Uninstall command to be set as argument to the install command, see --UninstallCmd param below
                    string uninstallCmd = "msiexec.exe /x " + prodCode;

                    //init parameters based on company name: Manufacturer
                    string companyName = session.CustomActionData["manufacturer"];
                    // some modules are available for both Elroto / Ralviza brand, 
                    // knowing the hiearchy e.g: 5, 5.121.200, 5.121.200.300, ...
                    string superModuleIds = "5,121,200,300,400,500,600,700,800,900,1000";
                    // then we modify the module Id which is different in choosing Elroto or Ralviza
                    // the hierarchy remains the same, only the root is different
                    string superModuleIdsLa = "5,121,200,300,400,500,600,700,800,900,1000";

                    // Each of these is set in both branches below, so the builders always have a
                    // value for every argument.
                    string moduleMan;
                    string manufacturerID, moduleGUID, moduleName, logoDLLPath;

                    // This is an exact, case-sensitive match. Any other manufacturer value,
                    // including an empty one, takes the Elroto branch.
                    if (companyName == "Ralviza")
                    {
                        moduleMan = "Ralviza Target"; //do not change this artificial name, corresponds to the manufacturer that has been created
                        // so that Noah checks that the right version of this module is installed (Ralviza/Elroto/Both)
                        manufacturerID = ManufacturerIDRalviza.ToString(CultureInfo.InvariantCulture);
                        // Both branches use appGUID unchanged, so the maker choice does not affect
                        // the GUID.
                        moduleGUID = appGUID;
                        moduleName = "Ralviza";
                        logoDLLPath = "Logo102.LA.dll";
                        // The two hierarchy strings currently hold the same text, so this
                        // assignment leaves the list unchanged.
                        superModuleIds = superModuleIdsLa;
                    }
                    else
                    {
                        moduleMan = "Elroto";
                        manufacturerID = ManufacturerIDElroto.ToString(CultureInfo.InvariantCulture);
                        moduleGUID = appGUID;
                        moduleName = "Elroto";
                        // This default logo is kept unless the distribution check below replaces
                        // it.
                        logoDLLPath = "Logo102.dll";
                        // A Elroto module built for the Ralviza distribution keeps the Elroto
                        // ID and name and only swaps the group logo.
                        if (distr == "Ralviza")
                        {
                            // Modify the logo if the package is a Ralviza dist.
                            logoDLLPath = "Logo102.LA.dll";
                        }
                    }

                    // Module
                    StringBuilder args = new StringBuilder();
                    // First run: registers the module itself. For Ralviza the arguments start
                    // "/Do:Install /ManufacturerID:185 /ModuleLocalID:200
                    // /ManufacturerName:\"Ralviza Target\"", and for any other maker "/Do:Install
                    // /ManufacturerID:5 /ModuleLocalID:200 /ManufacturerName:\"Elroto\"".
                    args.Append("/Do:Install");
                    args.Append(" /ManufacturerID:" + manufacturerID);
                    args.Append(" /ModuleLocalID:" + ModuleLocalID);
                    // Names and the uninstall command are wrapped in double quotes so that values
                    // with spaces stay as one argument. The IDs and GUID are not quoted.
                    args.Append(" /ManufacturerName:\"" + moduleMan + "\"");
                    args.Append(" /ModuleName:\"" + prodName + "\"");
                    args.Append(" /ModuleGUID:" + moduleGUID);
                    args.Append(" /ModuleCategory:Fitting");
                    // The module step always passes Target.exe as its logo path. Only the group
                    // step uses the maker-dependent logo DLL chosen above.
                    args.Append(" /LogoDLLPath:Target.exe");
                    args.Append(" /UninstallCmd:\"" + uninstallCmd + "\"");
                    args.Append(" /HelpPath:Fitting.hlp");
                    // /s is passed on both runs.
                    args.Append(" /s");

                    // Only the window style is set here. Unlike the UpdNoah.exe launch,
                    // UseShellExecute and CreateNoWindow are left at their defaults.
                    ProcessStartInfo startInfo = new ProcessStartInfo(noahApplPath);
                    startInfo.Arguments = args.ToString();
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    //Status Update
                    string statusmsg_regmodule = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_MODULE", "NOAH Registration -> Module...");
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_regmodule);

                    // The full command line is logged before launch, so the exact arguments sent
                    // can be rebuilt from the installer log.
                    session.Log(Label + "NOAH Module Registration: " + noahApplPath + " " + args);
                    Process process = Process.Start(startInfo);
                    // The wait has no timeout. The exit code is checked only after the log file
                    // has been handled.
                    process.WaitForExit();
                    // The tool's log has a fixed name, so it is renamed after each run to keep
                    // each step's output. File.Move throws if the target name already exists, for
                    // example from an earlier install; that exception is only logged, and the
                    // original log file stays in place.
                    if (File.Exists(Path.Combine(nMIDir, "NoahModuleInst.log")))
                    {
                        session.Log(Label + "Renaming the Noah Module registration log file in the SupportDir");

                        try
                        {
                            File.Move(Path.Combine(nMIDir, "NoahModuleInst.log"), Path.Combine(nMIDir, "NoahModuleInst_RegModule.log"));
                        }
                        catch (Exception ex2)
                        {
                            session.Log(Label + "Renaming failed with exception: " + ex2);
                        }
                    }

                    // Only exit code 0 lets the group step run. Because the log was renamed first,
                    // its output is kept either way.
                    if (process.ExitCode == 0)
                    {
                        //Status Update
                        string statusmsg_regmodule2 = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_MODULE_OK", "NOAH Registration -> Module completed");
                        Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_regmodule2);

                        session.Log(Label + "Process exit code: {0}", process.ExitCode);
                        session.Log(Label + "Module registration completed successfully!");
                    }
                    else
                    {
                        //Status Update
                        string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_MODULE_FAILED", "NOAH Registration -> Module failed");
                        Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);
                        session.Log(Label + "Process exit code: {0}", process.ExitCode);
                        session.Log(Label + "Module registration failed! Skipping remaining actions...");

                        string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHMODULEREGISTRATION_MODULE_FAILED", "The Noah module registration seems to have failed (step: module).\n" +
                            "If the application does not run under Noah, please uninstall it, reboot your PC and retry the installation.\nThe installation continues.", session.CustomActionData["orgProdName"]);
                        session.Log(Label + "Dialog shows warning: {0}", mess);
                        MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Exclamation);
                        // SkipRemainingActions ends this action before the group step, and the
                        // installer skips the rest of the action sequence instead of failing.
                        return ActionResult.SkipRemainingActions;
                    }

                    // Super Module
                    StringBuilder args2 = new StringBuilder();
                    args2.Append("/Do:Group");
                    args2.Append(" /ManufacturerID:" + manufacturerID);
                    args2.Append(" /ModuleLocalID:" + SModuleLocalID);
                    // The submodule list starts with this module's manufacturer ID and local ID,
                    // followed by the fixed hierarchy list. For Ralviza it begins
                    // "185,200,5,121,...", and for any other maker "5,200,5,121,...".
                    args2.Append(" /SubModules:" + manufacturerID + "," + ModuleLocalID + "," + superModuleIds);
                    args2.Append(" /ManufacturerName:\"" + moduleMan + "\"");
                    // In this step ModuleName is the maker name ("Ralviza" or "Elroto"), not the
                    // product name used in the module step.
                    args2.Append(" /ModuleName:\"" + moduleName + "\"");
                    args2.Append(" /ModuleGUID:" + moduleGUID);
                    args2.Append(" /ModuleCategory:Fitting");
                    // The group logo is Logo102.LA.dll for Ralviza and for an Elroto build whose
                    // distr is "Ralviza"; otherwise it is Logo102.dll.
                    args2.Append(" /LogoDLLPath:" + logoDLLPath);
                    args2.Append(" /s");

                    ProcessStartInfo startInfo2 = new ProcessStartInfo(noahApplPath);
                    startInfo2.Arguments = args2.ToString();
                    startInfo2.WindowStyle = ProcessWindowStyle.Hidden;

                    //Status Update
                    string statusmsg_smodule = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE", "NOAH Registration -> Super Module...");
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_smodule);

                    session.Log(Label + "NOAH Manufacturer Button Registration: " + noahApplPath + " " + args2);
                    // This reuses the process variable, so ExitCode below refers to the group run
                    // only.
                    process = Process.Start(startInfo2);
                    process.WaitForExit();

                    // Same rename rule as after the module step, but to a different target name,
                    // so the logs of the two runs do not collide.
                    if (File.Exists(Path.Combine(nMIDir, "NoahModuleInst.log")))
                    {
                        session.Log(Label + "Renaming the Noah Super Module registration log file in the SupportDir");

                        try
                        {
                            File.Move(Path.Combine(nMIDir, "NoahModuleInst.log"), Path.Combine(nMIDir, "NoahModuleInst_RegSuperModule.log"));
                        }
                        catch (Exception ex2)
                        {
                            session.Log(Label + "Renaming failed with exception: " + ex2);
                        }
                    }

                    // A non-zero exit here also ends in SkipRemainingActions, even though the
                    // module step has already succeeded.
                    if (process.ExitCode == 0)
                    {
                        //Status Update
                        string statusmsg_smodule2 = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_OK", "NOAH Registration -> Super Module completed");
                        Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_smodule2);

                        session.Log(Label + "Process exit code: {0}", process.ExitCode);
                        session.Log(Label + "Manufacturer Button registration completed successfully!");
                    }
                    else
                    {
                        //Status Update
                        string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "NOAH Registration -> Super Module failed");
                        Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);
                        session.Log(Label + "Process exit code: {0}", process.ExitCode);
                        session.Log(Label + "Manufacturer Button registration failed! Skipping remaining actions...");

                        string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "The Noah module registration seems to have failed (step:supermodule).\nIf the application does not run under Noah, please uninstall it,\n"+
                            "reboot your PC and retry the installation.\nThe installation continues.", session.CustomActionData["orgProdName"]);
                        session.Log(Label + "Dialog shows warning: {0}", mess);
                        MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Exclamation);
                        return ActionResult.SkipRemainingActions;
                    }
                    //Status Update
                    string statusmsg_okN = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_SUCCESS", "NOAH Registration -> Completed");
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_okN);

                    session.Log(Label + "Successfully run NoahModuleRegistration.");
                }
                else
                {
                    //Status Update
                    string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_FAILURE", "NOAH Registration -> Failed");
                    // The comments below refer to the expected location of the executable. This
                    // branch shows an error dialog and applies the rollback rule.
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);

                    //NOAH registration failed as NoahModuleInst.exe file doesn't exist in Noah data dir
                    //The file exists in product wix specific dir: [INSTALLDIR]Noah\Noah2SupportHeaders to be present in all standard installs

                    session.Log(Label + "NoahModuleRegistration failed: " + noahApplPath + " does not exist.");

                    string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHMODULEREGISTRATION_ROLLBACK", "The Noah module registration failed.\nPlease reboot your PC and retry the installation.\n" +
                            "Note: The standalone installation should not be affected by this problem.\n\nIn case the problem persists, please contact your\nlocal fitting software support person.", session.CustomActionData["manufacturer"]);
                    session.Log(Label + "Dialog shows error: {0}", mess);
                    MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Error);


                    // "1" gives NotExecuted, and anything else gives Failure, which the installer
                    // treats as a failed custom action.
                    if (rollback == "1")
                    {
                        session.Log(Label + "Installation rollback is turned off");
                        return ActionResult.NotExecuted;
                    }
                    return ActionResult.Failure;
                }

                // This is reached only after both NoahModuleInst.exe runs exited with 0.
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                // Unlike the missing-executable branch, an exception here shows only a warning and
                // returns NotExecuted whatever the rollback flag is.
                try
                {
                    //Status Update
                    string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEREGISTRATION_FAILURE", "NOAH Registration -> Failed");
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);

                    session.Log(Label + "NoahModuleRegistration failed with exception: " + ex);

                    string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHMODULEREGISTRATION_FAILED", "The Noah module registration seems to have failed.\nIf this fitting module does not run under Noah, please uninstall it,\n"+
                            "reboot your PC and retry the installation.\nThe installation continues.", session.CustomActionData["orgProdName"]);
                    session.Log(Label + "Dialog shows warning: {0}", mess);
                    MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Exclamation);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    // This is the final fallback if the handler itself throws.
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                // Log end
                session.Log(Label + "End NoahModuleRegistration");
            }
        }


        // Executes NoahModuleInst.exe

        [CustomAction]
        public static ActionResult NoahModuleUnRegistration(Session session)
        {
            // Deferred uninstall action that reverses NoahModuleRegistration. It reads no rollback
            // flag: every failure path shows at most a warning and returns NotExecuted, so
            // uninstallation is never failed by this action.
            try
            {
                // Log begin
                session.Log(Label + "Begin NoahModuleUnRegistration");

                //Status Update
                string statusmsg_init = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_INIT", "NOAH Registration -> Initializing...");
                Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_init);

                // The same nMIDir key as in registration is used to find NoahModuleInst.exe and
                // its log file.
                string nMIDir = session.CustomActionData["nMIDir"];

                string noahApplPath =
                    Path.Combine(nMIDir, "NoahModuleInst.exe");

                if (File.Exists(noahApplPath))
                {
                    string manufacturerID;
                    string manufacturer = session.CustomActionData["manufacturer"];
                    // The ID is chosen by the same rule as during registration: exactly "Ralviza"
                    // gives 185, and anything else gives 5. A module registered under one maker is
                    // only found again if the same manufacturer value is passed here.
                    switch (manufacturer)
                    {
                        case "Ralviza":
                            manufacturerID = ManufacturerIDRalviza.ToString(CultureInfo.InvariantCulture);
                            break;
                        default:
                            manufacturerID = ManufacturerIDElroto.ToString(CultureInfo.InvariantCulture);
                            break;
                    }

                    // Removing the module needs only the manufacturer ID, the module local ID 200
                    // and /s; no names, GUID or logo are passed.
                    StringBuilder args = new StringBuilder();
                    args.Append("/Do:Uninstall");
                    args.Append(" /ManufacturerID:" + manufacturerID);
                    args.Append(" /ModuleLocalID:" + ModuleLocalID);
                    args.Append(" /s");

                    ProcessStartInfo startInfo = new ProcessStartInfo(noahApplPath);
                    startInfo.Arguments = args.ToString();
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    //Status Update
                    string statusmsg_regmodule = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE", "NOAH Unregistration -> Module...");
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_regmodule);

                    // The logged command line matches what is launched, for example "/Do:Uninstall
                    // /ManufacturerID:5 /ModuleLocalID:200 /s" for the Elroto case.
                    session.Log(Label + "NOAH Module Unregistration: " + noahApplPath + " " + args);
                    Process process = Process.Start(startInfo);
                    process.WaitForExit();

                    // The log is renamed to the UnRegModule name so that the group run that
                    // follows does not overwrite it.
                    if (File.Exists(Path.Combine(nMIDir, "NoahModuleInst.log")))
                    {
                        session.Log(Label + "Renaming the Noah Module unregistration log file in the SupportDir");

                        try
                        {
                            File.Move(Path.Combine(nMIDir, "NoahModuleInst.log"), Path.Combine(nMIDir, "NoahModuleInst_UnRegModule.log"));
                        }
                        catch (Exception ex2)
                        {
                            session.Log(Label + "Renaming failed with exception: " + ex2);
                        }
                    }

                    // Removing the group is only attempted after the module has been removed with
                    // exit code 0.
                    if (process.ExitCode == 0)
                    {
                        //Status Update
                        string statusmsg_regmodule2 = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_OK", "NOAH Unregistration -> Module completed");
                        Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_regmodule2);

                        session.Log(Label + "Process exit code: {0}", process.ExitCode);
                        session.Log(Label + "Module unregistration completed successfully!");
                    }
                    else
                    {
                        //Status Update
                        string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_FAILED", "NOAH Unregistration -> Module failed");
                        Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);

                        session.Log(Label + "Process exit code: {0}", process.ExitCode);
                        session.Log(Label + "Module unregistration failed! Skipping remaining actions...");

                        string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHMODULUNEREGISTRATION_MODULE_FAILED", "The Noah module unregistration seems to have failed (step: module).\nThe uninstallation continues.");
                        session.Log(Label + "Dialog shows warning: {0}", mess);
                        MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Exclamation);
                        // A failed module removal returns before the group step is tried, and the
                        // uninstallation continues.
                        return ActionResult.NotExecuted;
                    }

                    // Uninstall Super Module
                    StringBuilder args2 = new StringBuilder();
                    // The group is removed with its local ID 102. /CheckSubModules is added only
                    // on this run.
                    args2.Append("/Do:Uninstall");
                    args2.Append(" /ManufacturerID:" + manufacturerID);
                    args2.Append(" /ModuleLocalID:" + SModuleLocalID);
                    args2.Append(" /s");
                    args2.Append(" /CheckSubModules");

                    ProcessStartInfo startInfo2 = new ProcessStartInfo(noahApplPath);
                    startInfo2.Arguments = args2.ToString();
                    startInfo2.WindowStyle = ProcessWindowStyle.Hidden;

                    //Status Update
                    string statusmsg_smodule = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE", "NOAH Unregistration -> Super Module...");
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_smodule);

                    session.Log(Label + "NOAH Manufacturer Button Unregistration: " + noahApplPath + " " + args2);
                    // This reuses the process variable, so the switch below reads the group run's
                    // exit code.
                    process = Process.Start(startInfo2);
                    process.WaitForExit();

                    if (File.Exists(Path.Combine(nMIDir, "NoahModuleInst.log")))
                    {
                        session.Log(Label + "Renaming the Noah Super Module unregistration log file in the SupportDir");

                        try
                        {
                            File.Move(Path.Combine(nMIDir, "NoahModuleInst.log"), Path.Combine(nMIDir, "NoahModuleInst_UnRegSuperModule.log"));
                        }
                        catch (Exception ex2)
                        {
                            session.Log(Label + "Renaming failed with exception: " + ex2);
                        }
                    }

                    // Three outcomes are possible. 0 means the group was removed. 1 is logged as
                    // the group being kept because it still has submodules, and is not treated as
                    // a failure. Any other code gives a warning and NotExecuted.
                    switch (process.ExitCode)
                    {
                        case 0:
                            //Status Update
                            string statusmsg_smodule2 = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_OK", "NOAH Unregistration -> Super Module completed");
                            Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_smodule2);

                            session.Log(Label + "Process exit code: {0}", process.ExitCode);
                            session.Log(Label + "Manufacturer Button unregistration completed successfully!");
                            break;
                        // Exit code 1 posts no status text and falls through to the completion
                        // message below, the same as success.
                        case 1:
                            session.Log(Label + "Process exit code: {0}", process.ExitCode);
                            session.Log(Label + "Manufacturer Button unregistration not performed because it has submodules");
                            break;
                        default:
                            //Status Update
                            string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "NOAH Unregistration -> Super Module failed");
                            Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);

                            session.Log(Label + "Process exit code: {0}", process.ExitCode);
                            session.Log(Label + "Manufacturer Button unregistration failed! Skipping remaining actions...");

                            string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "The Noah module unregistration seems to have failed (step: supermodule).\nThe uninstallation continues.");
                            session.Log(Label + "Dialog shows warning: {0}", mess);
                            MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Exclamation);
                            // This return skips the completion status that follows the switch.
                            return ActionResult.NotExecuted;
                    }
                    //Status Update
                    string statusmsg_okN = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_SUCCESS", "NOAH Unregistration -> Completed!");
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_okN);

                    session.Log(Label + "Successfully run NoahModuleUnRegistration.");
                }
                else
                {
                    //Status Update
                    string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_FAILURE", "NOAH Unregistration -> Failed");
                    // A missing executable during uninstall is only a warning, unlike during
                    // registration, where it can return Failure.
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);
                    //NOAH registration failed as NoahModuleInst.exe file doesn't exist in Noah data dir
                    //The file exists in product wix specific dir: [INSTALLDIR]Noah\Noah2SupportHeaders to be present in all standard installs

                    session.Log(Label + "NoahModuleUnregistration failed: " + noahApplPath + " does not exist.");

                    string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHMODULEUNREGISTRATION_FAILED", "The Noah module unregistration seems to have failed.\nThe uninstallation continues.");
                    session.Log(Label + "Dialog shows warning: {0}", mess);
                    MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Exclamation);
                    return ActionResult.NotExecuted;
                }

                // Success is returned after the group step ends with exit code 0 or 1.
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                // Exceptions get the same warning text as the missing-executable branch and also
                // return NotExecuted.
                try
                {
                    //Status Update
                    string statusmsg_fail = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_NOAHMODULEUNREGISTRATION_FAILURE", "NOAH Unregistration -> Failed");
                    Norlebex.Chinook.Helpers.GeneralHelper.StatusMessage(session, statusmsg_fail);

                    session.Log(Label + "NoahModuleUnRegistration failed with exception: " + ex);

                    string mess = LocalizationHelper.GetLocalizedString(session, true, "STR_NOAHMODULEUNREGISTRATION_FAILED", "The Noah module unregistration seems to have failed.\nThe uninstallation continues.");
                    session.Log(Label + "Dialog shows warning: {0}", mess);
                    MessageHelper.ShowMessage(session, true, mess, MessageBoxIcon.Exclamation);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    // If the handler itself throws, the action still returns NotExecuted instead
                    // of raising the exception.
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                // Log end
                session.Log(Label + "End NoahModuleUnRegistration");
            }
        }
    }
}
