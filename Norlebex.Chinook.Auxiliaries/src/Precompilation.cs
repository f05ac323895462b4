/*
 * Creates or removes native images for a fixed list of assemblies in the install folder by running
 * ngen.exe from the installer's support folder once per assembly. PrecompileAssemblies walks the
 * list in order and shows a step counter. It hands each file to PrecompileFileWithNgen together
 * with the mode flag pPrecompile, where "1" means install and any other value means uninstall. The
 * helper reports 1 or 0. The first 0 stops the walk, shows an information dialog worded for
 * install or uninstall, and makes the action return NotExecuted. Exceptions inside the try are
 * caught and turned into NotExecuted.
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
    /// Class Precompilation
    /// </summary>
    public class Precompilation
    {
        /// <summary>
        /// The log marker label
        /// </summary>
        private const string Label = "@@@@ Custom Action CA_Auxiliaries: ";

        /// <summary>
        /// Precompiles the assemblies.
        /// </summary>
        /// <remarks>
        /// It will return ActionResult.Success if the precompilation of the assemblies succeeded or if NGEN could be executed.
        /// If any dll could not be compiled, it returns ActionResult.NotExecuted and shows the user an information.
        /// If any exception occurs, it returns ActionResult.NotExecuted and shows the user an information.
        /// </remarks>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <returns>ActionResult (success, not executed)</returns>
        [CustomAction]
        public static ActionResult PrecompileAssemblies(Session session)
        {
            // Read before the try so that the catch block can still choose between install and
            // uninstall wording. Only the exact string "1" selects install mode.
            string pPrecompile = session.CustomActionData["pPrecompile"];
            try
            {
                session.Log(Label + "Begin PrecompileFiles");
                string targetDir = session.CustomActionData["installDir"];
                string supportDir = session.CustomActionData["supportDir"];
                // waitForNGENExit is passed through unchanged; only "1" makes the helper wait for
                // each ngen run.
                string waitForNgenExit = session.CustomActionData["waitForNGENExit"];

                // The order of this list is the processing order, and its length is the total
                // shown in the step counter.
                string[] arrayFileNamesToProcess = { "Cocoon.AppServices.dll",
                        "Cocoon.BusinessServices.dll",
                        "Cocoon.UiFramework.dll",
                        "Cocoon.UserInterface.dll",
                        "Cocoon.UserInterface.Fitting.dll",
                        "Cocoon.UserInterface.Home.dll",
                        "Platform.AppServices.dll",
                        "Platform.BusinessServices.dll",
                        "Platform.FittingDomain.dll",
                        "Platform.HiProvider.dll",
                        "Platform.InfoProvider.dll",
                        "Platform.InfoProvider.Fitting.dll",
                        "Platform.InfoProvider.HearingInstrument.dll",
                        "Platform.AppServices.PatientDatabase.dll",
                        "Cocoon.Infrastructure.Connectors.dll",
                        "Cocoon.ReportProvider.dll",
                        "Cocoon.UserInterface.Foundation.dll",
                        "Cocoon.UserInterface.Services.dll",
                        "Platform.UserInterface.dll",
                        "Platform.UiFramework.dll",
                        "Platform.FittingDomain.Shared.dll",
                        "Platform.Infrastructure.dll",
                        "Platform.Infrastructure.Connectors.dll",
                        "Norlebex.Core.Presentation.dll",
                        "Norlebex.Core.dll",
                        };

                // With these 25 names the index runs from 0 to 24, and the status reads from step
                // 1 of 25 to step 25 of 25.
                for (short j = 0; j < arrayFileNamesToProcess.Length; j++)
                {

                    if (pPrecompile == "1")
                    {
                        // An English default is preformatted with the step numbers. The same two
                        // numbers are also passed to the localization helper along with the text
                        // key.
                        string strStatusPrecompilefiles = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_PRECOMPILEFILES", string.Format(CultureInfo.InvariantCulture, "Optimizing installation: step {0} of {1}", j + 1, arrayFileNamesToProcess.Length), j + 1, arrayFileNamesToProcess.Length);
                        GeneralHelper.StatusMessage(session, strStatusPrecompilefiles);
                        session.Log(Label + "Precompiling file:");
                        session.Log(Label + strStatusPrecompilefiles);
                    }
                    else
                    {
                        string strStatusPrecompilefilesUndo = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_PRECOMPILEFILES_UNDO", string.Format(CultureInfo.InvariantCulture, "Deleting images from the native image cache: step {0} of {1}", j + 1, arrayFileNamesToProcess.Length), j + 1, arrayFileNamesToProcess.Length);
                        GeneralHelper.StatusMessage(session, strStatusPrecompilefilesUndo);
                        session.Log(Label + "Deleting image from NIC:");
                        session.Log(Label + strStatusPrecompilefilesUndo);
                    }

                    string fileNameToProcess = arrayFileNamesToProcess[j];
                    string fileToPrecompile = Path.Combine(targetDir, fileNameToProcess);
                    // The switches /NoDependencies /queue are always passed, but the helper adds
                    // them to the command line only in install mode.
                    short returnedValuePrecompileFileWithNgen = PrecompileFileWithNgen(session, fileToPrecompile, supportDir, pPrecompile, waitForNgenExit, "/NoDependencies /queue");
                    // The helper yields 0 only on an exception. A missing file or a nonzero ngen
                    // exit code still yields 1, so this branch covers errors such as ngen.exe
                    // failing to start.
                    if (returnedValuePrecompileFileWithNgen != 1)
                    {
                        session.Log(Label + "PrecompileFileWithNGEN failed to process " + fileToPrecompile);
                        string informationMessageTxt;
                        if (pPrecompile == "1")
                        {
                            informationMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_PRECOMPILEFILES_INNER_FAILED", "A precompilation problem occured, the precompilation procedure will be canceled.\nThe installation continues.");
                        }
                        else
                        {
                            informationMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_PRECOMPILEFILES_INNER_FAILED_UNINST", "A problem occured during the removal of native assembly images.\nThe uninstallation continues.");
                        }

                        session.Log(Label + "Dialog shows information: " + informationMessageTxt);
                        MessageHelper.ShowMessage(session, true, informationMessageTxt, MessageBoxIcon.Information);
                        // Stops at the first failing file; assemblies later in the list are left
                        // unprocessed.
                        return ActionResult.NotExecuted;
                    }
                }

                session.Log(Label + "Successfully run PrecompileFiles.");
            }
            catch (Exception ex)
            {
                // The nested try makes sure that a failure while logging or showing the dialog
                // still returns NotExecuted.
                try
                {
                    session.Log(Label + "PrecompileFiles failed with exception: " + ex);
                    string informationMessageTxt;
                    if (pPrecompile == "1")
                    {
                        informationMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_PRECOMPILEFILES_FAILED", "The precompilation procedure was not successful.\nThe installation continues.");
                    }
                    else
                    {
                        informationMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_PRECOMPILEFILES_FAILED_UNINST", "The deletion of the native assembly images was not successful.\nThe uninstallation continues.");
                    }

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
                session.Log(Label + "End PrecompileFiles");
            }

            // Success means every file was handed to the helper without an exception; it does not
            // show that ngen produced or removed any image.
            return ActionResult.Success;
        }

        /// <summary>
        /// Precompiles a given Dll file
        /// </summary>
        /// <remarks>
        /// It will return 1 if the NGEN application could be started or if NGEN or the file is missing.
        /// If any error occurs, it returns 0.
        /// </remarks>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <param name="pFileToPrecompile">The file to precompile</param>
        /// <param name="supportDir">The supporting directory of the MSI</param>
        /// <param name="pPrecompile">1 for precompiling options, 0 for uninstalling (deleting native image)</param>
        /// <param name="waitForNgenExit">1 if NGEN shall wait for the exit of NGEN.exe, otherwise 0</param>
        /// <param name="pSpecialNgenParamForInstall">Needs to be set for normal installation</param>
        /// <returns>1 if no error occured, otherwise 0</returns>
        private static short PrecompileFileWithNgen(Session session, string pFileToPrecompile, string supportDir, string pPrecompile, string waitForNgenExit, string pSpecialNgenParamForInstall)
        {
            // Returns 1 unless an exception is thrown, so callers learn about start failures but
            // not about ngen's own result.
            try
            {
                session.Log(Label + "PrecompileFileWithNGEN called. File to process: {0}", pFileToPrecompile);
                // ngen.exe is taken from the supportDir folder given by the caller.
                string ngenFrameworkFullPath = Path.Combine(supportDir, "ngen.exe");

                // Both ngen.exe and the assembly must exist. If either is missing, the call is
                // only logged and still returns 1, so a missing assembly does not stop the
                // caller's loop.
                if (File.Exists(ngenFrameworkFullPath) && File.Exists(pFileToPrecompile))
                {
                    string arguments;
                    string precompiledNot;

                    if (pPrecompile == "1")
                    {
                        // For example, this produces: install "<installDir>\Norlebex.Core.dll"
                        // /NoDependencies /queue. The file path is quoted so that spaces in the
                        // install directory are preserved.
                        arguments = string.Format(CultureInfo.InvariantCulture, " install \"{0}\" {1}", pFileToPrecompile, pSpecialNgenParamForInstall);
                        // precompiledNot only feeds the wording of the exit-code log lines.
                        precompiledNot = "precompiled";
                    }
                    else
                    {
                        // Uninstall mode ignores pSpecialNgenParamForInstall and passes only the
                        // quoted file path, for example uninstall
                        // "<installDir>\Norlebex.Core.dll".
                        arguments = string.Format(CultureInfo.InvariantCulture, " uninstall \"{0}\" ", pFileToPrecompile);
                        precompiledNot = "uninstalled";
                    }

                    session.Log(Label + "PrecompileFileWithNGEN: calling {0} {1}", ngenFrameworkFullPath, arguments);
                    // Runs ngen with a hidden window. If the executable cannot be started, the
                    // exception leads to a return of 0.
                    var processNgen = Process.Start(new ProcessStartInfo(ngenFrameworkFullPath) { Arguments = arguments, WindowStyle = ProcessWindowStyle.Hidden });

                    // ProcessReturn can not be guaranteed, needs not to wait for exit.
                    if (waitForNgenExit == "1")
                    {
                        // When waiting, each file blocks until ngen exits. The exit code is only
                        // logged and never changes the returned 1.
                        processNgen.WaitForExit();
                        int exitCode = processNgen.ExitCode;

                        if (exitCode == 0)
                        {
                            session.Log(Label + "PrecompileFileWithNGEN succeeded! Process exit code: {0}, file {1} is {2}!", processNgen.ExitCode, pFileToPrecompile, precompiledNot);
                        }
                        else
                        {
                            session.Log(Label + "Error in PrecompileFileWithNGEN! Process exit code: {0}, file {1} is not {2}! ", processNgen.ExitCode, pFileToPrecompile, precompiledNot);
                        }
                    }
                }
                else
                {
                    // Both files are checked again so that the log shows which one was missing.
                    session.Log(Label + "PrecompileFileWithNGEN: File(s) missing! NGEN path {0}, ngen exists: {1}, file to register: {2}, file exists: {3}", ngenFrameworkFullPath, File.Exists(ngenFrameworkFullPath), pFileToPrecompile, File.Exists(pFileToPrecompile));
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // The file path and the full exception go to the log. The inner try keeps a
                    // logging failure from escaping, so 0 is returned either way.
                    session.Log(Label + "PrecompileFileWithNGEN of {0} failed with exeption: {1}", pFileToPrecompile, ex);
                    return 0;
                }
                catch
                {
                    return 0;
                }
            }

            // Reached after ngen was started or after a missing file was skipped.
            return 1;
        }

    }
}
