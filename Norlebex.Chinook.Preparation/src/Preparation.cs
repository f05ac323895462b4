/*
 * Windows Installer custom actions that choose and check an installation key and check the chosen
 * install directory, passing everything between steps through session properties.
 * PresetDistributorSettings writes INSTALLATIONKEY from the command line, from a previous
 * installation's distributor and feature keys, or from the manufacturer default.
 * VerifyDistributorSettings later splits that key into DISTRIBUTOR, FEATUREKEYS and DistributorOK.
 * For the directory, GetUniqueInstallSubDir stores the last folder name of INSTALLDIR in
 * UniqueInstallSubDir, VerifyInstallDir uses it to record a verdict in VerifyInstallDirResult, and
 * EnforceInstallDirRequirements acts on that verdict, so the three must run in that order.
 * Exceptions are caught and logged, and most actions then return NotExecuted so the installation
 * goes on.
 */
namespace Norlebex.Chinook.Preparation
{
    using Microsoft.Deployment.WindowsInstaller;
    using Microsoft.Win32;
    using Norlebex.Chinook.Helpers;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Maps installation keys to distributors; the allowed list is chosen by the Manufacturer
    /// property, and only exactly "Argosy" selects the Argosy list.
    /// </summary>
    public class Distributor
    {
        /// <summary>
        /// Log prefix used where a message is built before logging, as in IsValidInstallationKey.
        /// </summary>
        private const string Label = @"@@@@ Custom Action CA_Preparation: ";
        /// <summary>
        /// Entries are separated by ';' and each is "name,key": the text before the first comma is
        /// the distributor name stored in DISTRIBUTOR, the trimmed text after it is the token an
        /// installation key must contain. For example, the entry "Phonak,Phonak" makes the token
        /// Phonak yield distributor Phonak.
        /// </summary>
        private const string phonakDistributors = "Phonak,Phonak;Lapperre,JS89M516;GenericPL1,PA9821V2;GenericPL2,B953D55S;GenericPL3,GU1T759A";
        private const string argosyDistributors = "Argosy,Argosy";
        /// <summary>
        /// Feature arguments that may follow the distributor token; entries are ';'-separated and
        /// each token must equal one exactly, with case counted.
        /// </summary>
        private const string allowedInstallationArguments = "AD-NOAH-Action";

        /// <summary>
        /// Presets INSTALLATIONKEY before verification, in this order: a command-line key, then a
        /// key rebuilt from the previous installation, then the manufacturer default. It never
        /// rejects a key itself.
        /// </summary>
        [CustomAction]
        public static ActionResult PresetDistributorSettings(Session session)
        {
            try
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: Begin PresetDistributorSettings");
                string manufacturer = session["Manufacturer"];
                // Phonak list and key are the defaults for any manufacturer other than "Argosy",
                // including an empty one.
                string allowedDistributors = phonakDistributors;
                string defaultInstallationKey = "Phonak";
                if (manufacturer == "Argosy")
                {
                    allowedDistributors = argosyDistributors;
                    defaultInstallationKey = "Argosy";
                }
                // Previous-installation values; the helper below only reads these two, so they
                // stay as read.
                string previousDistributor = session["PREV_DISTRIBUTOR"];
                string previousFeatureKeys = session["PREV_FEATUREKEYS"];
                // The value "undefined" marks that no key was passed on the command line.
                string commandlineInstallationKey = session["C_INSTALLATIONKEY"];
                session.Log(@"@@@@ Custom Action CA_Preparation: Installation key from command line: " + commandlineInstallationKey);
                session.Log(@"@@@@ Custom Action CA_Preparation: Distributor setting from previous installation: " + previousDistributor);
                session.Log(@"@@@@ Custom Action CA_Preparation: Feature keys setting from previous installation: " + previousFeatureKeys);
                session.Log(@"@@@@ Custom Action CA_Preparation: Default installation key is: " + defaultInstallationKey);

                // Filled by ValidDistributorAndFeatureKeysSettingsExist only when a previous
                // distributor matches an allowed entry.
                string validInstallationKey = string.Empty;

                // A command-line key wins even if it is invalid; it is checked later by
                // VerifyDistributorSettings.
                if (commandlineInstallationKey != "undefined")
                {
                    defaultInstallationKey = commandlineInstallationKey;
                    session.Log(@"@@@@ Custom Action CA_Preparation: The installation key from the command line is preset. The key will be verified later.");
                }
                else if (ValidDistributorAndFeatureKeysSettingsExist(session, allowedDistributors, ref previousDistributor, ref previousFeatureKeys, ref validInstallationKey))
                {
                    defaultInstallationKey = validInstallationKey;
                    // For a previous Lapperre distributor the preset is cleared. An empty key
                    // splits to one empty token that matches no distributor key, so verification
                    // of an empty key fails.
                    if (previousDistributor == "Lapperre")
                    {
                        defaultInstallationKey = string.Empty;
                    }
                    session.Log(@"@@@@ Custom Action CA_Preparation: The distributor and feature keys settings from a previous installation are valid. The installation key is set accordingly.");
                }
                else
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: No valid existing distributor/feature keys settings found. Default installation key is used.");
                }
                // VerifyDistributorSettings reads this property.
                session["INSTALLATIONKEY"] = defaultInstallationKey;
                session.Log(@"@@@@ Custom Action CA_Preparation: Installation key preset is: " + defaultInstallationKey);

                session.Log(@"@@@@ Custom Action CA_Preparation: Successfully run PresetDistributorSettings.");
                return ActionResult.Success;
            }
            #region Catch
            catch (Exception e)
            {
                // Logging and the message box can throw too, so they get their own guard.
                try
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: PresetDistributorSettings failed with exception: " + e);
                    string message = LocalizationHelper.GetLocalizedString(session, false, "STR_PRESETDISTRIBUTORSETTINGS_FAILED", "Preset of the installation key was not successful.\nThe installation continues.");
                    session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows information: " + message);
                    MessageHelper.ShowMessage(session, false, message, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    // NotExecuted lets the installation continue with INSTALLATIONKEY as it was
                    // before the failure.
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted; // on logging or messaging failure let the installation go on
                }
            }
            #endregion
            finally
            {
                // Runs on every return path, including the ones inside the catch.
                session.Log(@"@@@@ Custom Action CA_Preparation: End PresetDistributorSettings");
            }
        }

        /// <summary>
        /// Checks INSTALLATIONKEY and, if valid, sets DISTRIBUTOR, FEATUREKEYS and
        /// DistributorOK="1". An invalid key under full UI only sets DistributorOK="0" and still
        /// returns Success; under any other UI level it cancels with Failure.
        /// </summary>
        [CustomAction]
        public static ActionResult VerifyDistributorSettings(Session session)
        {
            try
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: Begin VerifyDistributorSettings");
                string manufacturer = session["Manufacturer"];
                string allowedDistributors = phonakDistributors;
                if (manufacturer == "Argosy")
                {
                    allowedDistributors = argosyDistributors;
                }
                string installationKey = session["INSTALLATIONKEY"];
                session.Log(@"@@@@ Custom Action CA_Preparation: Current installation key is: " + installationKey);
                // Outputs filled by IsValidInstallationKey; it resets all three to empty first.
                string foundDistributor = string.Empty; ;
                string installationArguments = string.Empty;
                string invalidInstallationArguments = string.Empty;

                // For key "Phonak AD-NOAH-Action" this sets DISTRIBUTOR "Phonak" and FEATUREKEYS
                // "AD-NOAH-Action;", with every accepted argument followed by ';'.
                if (IsValidInstallationKey(session, allowedDistributors, ref installationKey, ref foundDistributor, ref installationArguments, ref invalidInstallationArguments))
                {
                    session["INSTALLATIONKEY"] = installationKey;
                    session["DISTRIBUTOR"] = foundDistributor;
                    session["DistributorOK"] = "1";
                    session["FEATUREKEYS"] = installationArguments;
                    session.Log(@"@@@@ Custom Action CA_Preparation: The current installation key is valid. Distributor and FeatureKeys are set accordingly.");
                }
                else
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: The current installation key is not valid.");
                    // UILevel 5 is the Windows Installer full UI. There the user can enter another
                    // key, so the action returns Success with DistributorOK "0" instead of
                    // failing.
                    if (session["UILevel"] == "5")
                    {
                        session["DistributorOK"] = "0";
                        string message = LocalizationHelper.GetLocalizedString(session, false, "STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY", "The installation key is not valid.\nPlease enter a valid one.");
                        session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows warning: " + message);
                        MessageHelper.ShowMessage(session, false, message, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        string message = LocalizationHelper.GetLocalizedString(session, false, "STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY_NONFULLUI", "The current installation key is not valid. \nThe installation will be canceled.");
                        session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows warning: " + message);
                        MessageHelper.ShowMessage(session, false, message, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        // Without full UI nobody can correct the key, so the installation is
                        // failed.
                        return ActionResult.Failure;
                    }
                }
                // Reads the properties back, so after an invalid key under full UI it logs
                // whatever DISTRIBUTOR and INSTALLATIONKEY already held.
                session.Log(@"@@@@ Custom Action CA_Preparation: The selection is ('distributor'-'installaton key'): {0}-{1}", session["DISTRIBUTOR"], session["INSTALLATIONKEY"]);

                session.Log(@"@@@@ Custom Action CA_Preparation: Successfully run VerifyDistributorSettings.");
                return ActionResult.Success;
            }
            #region Catch
            catch (Exception e)
            {
                try
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: VerifyDistributorSettings failed with exception: " + e);
                    // Falls back to the manufacturer default key and distributor; DistributorOK
                    // and FEATUREKEYS keep their previous values.
                    session["INSTALLATIONKEY"] = "Phonak";
                    session["DISTRIBUTOR"] = "Phonak";
                    if (session["Manufacturer"] == "Argosy")
                    {
                        session["INSTALLATIONKEY"] = "Argosy";
                        session["DISTRIBUTOR"] = "Argosy";
                    }
                    string message = LocalizationHelper.GetLocalizedString(session, false, "STR_VERIFYDISTRIBUTORSETTINGS_FAILED", "The verification of the installation key was not successful.\nThe installation continues with the default settings.");
                    session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows information: " + message);
                    MessageHelper.ShowMessage(session, false, message, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    // This inner catch fails the install, unlike the other actions, where the same
                    // case returns NotExecuted.
                    return ActionResult.Failure; // on logging or messaging failure fail installation
                }
            }
            #endregion
            finally
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: End VerifyDistributorSettings");
            }
        }

        /// <summary>
        /// Splits the key on single spaces. The first token equal to an allowed distributor key
        /// sets the distributor, and every other token must be an allowed argument not already
        /// taken. Example: "Phonak AD-NOAH-Action" and "AD-NOAH-Action Phonak" both give
        /// distributor Phonak and arguments "AD-NOAH-Action;", so both return true. "Phonak Phonak"
        /// returns false because the second Phonak is checked as an argument. Empty tokens from
        /// doubled spaces add nothing to the invalid text, so they do not cause a rejection.
        /// </summary>
        static private Boolean IsValidInstallationKey(Session session, string allowedDistributors, ref string installationKey, ref string distributor, ref string installationArguments, ref string invalidInstallationArguments)
        {
            List<string> installationArgumentList = new List<string>();
            distributor = string.Empty;
            installationArguments = string.Empty;
            invalidInstallationArguments = string.Empty;
            Boolean foundArgument = false;
            Boolean foundDistributor = false;

            // A key containing ';' skips all parsing, leaves the distributor unfound, and is
            // therefore rejected.
            if (!(installationKey.Contains(";")))
            {
                var arguments = installationKey.ToString();
                var distributorItems = arguments.Split(' ');

                foreach (var distrItem in distributorItems)
                {
                    installationArgumentList.Add(distrItem);
                }

                foreach (var item in installationArgumentList)
                {
                    foundArgument = false;

                    // Once a distributor is found, later distributor tokens are checked only as
                    // arguments.
                    if (!foundDistributor)
                    {
                        var allowedDistr = allowedDistributors.ToString();
                        var allowedDistrItems = allowedDistr.Split(';');
                        foreach (var allowedDistributor in allowedDistrItems)
                        {
                            // Compares the trimmed text after the comma with the token,
                            // case-sensitively; the name before the comma becomes the distributor.
                            if (allowedDistributor.Substring(allowedDistributor.IndexOf(',') + 1).Trim() == item)
                            {
                                distributor = allowedDistributor.Substring(0, allowedDistributor.IndexOf(','));
                                foundDistributor = true;
                                foundArgument = true;
                                break;
                            }
                        }
                    }
                    if (!foundArgument)
                    {
                        // Check if argument is allowed here
                        Boolean argumentAllowed = false;
                        var allowedArg = allowedInstallationArguments.ToString();
                        var allowedArgItems = allowedArg.Split(';');
                        foreach (var allowedArgument in allowedArgItems)
                        {
                            // The "item;" check rejects a repeated argument, so "Phonak
                            // AD-NOAH-Action AD-NOAH-Action" puts the second copy into the invalid
                            // list.
                            if (allowedArgument == item && !installationArguments.Contains(item + ";"))
                            {
                                installationArguments = installationArguments + item + ";";
                                argumentAllowed = true;
                                break;
                            }
                        }
                        if (!argumentAllowed)
                        {
                            // Invalid tokens are concatenated without a separator; only the
                            // resulting length decides the result, and the text is shown in the
                            // log.
                            invalidInstallationArguments = invalidInstallationArguments + item;
                        }
                    }
                }
            }
            string debugMessage = "Installation key check:\nInstallation key: " + installationKey + "\nDistributor: " + distributor + "\nValid arguments: " + installationArguments + "\nInvalid arguments: " + invalidInstallationArguments;
            session.Log(Label + debugMessage);

            // Valid only with a distributor and no non-empty invalid token; the ref
            // installationKey is returned as passed in.
            return (foundDistributor && (invalidInstallationArguments.Length == 0));
        }

        /// <summary>
        /// Searches the allowed list for an entry whose name equals the previous distributor and
        /// sets installationKey to that entry's key token. If every stored feature key is allowed,
        /// the keys are appended with their ';' turned into spaces. The return value depends only
        /// on the distributor match, so bad feature keys are dropped rather than failing. Example:
        /// "Phonak" with "AD-NOAH-Action;" gives "Phonak AD-NOAH-Action " with a trailing space,
        /// and empty feature keys give just "Phonak".
        /// </summary>
        static private Boolean ValidDistributorAndFeatureKeysSettingsExist(Session session, string allowedDistributors, ref string distributor, ref string arguments, ref string installationKey)
        {
            Boolean distributorFound = false;
            var allowedDest = allowedDistributors.ToString();
            var allowedDistrItems = allowedDest.Split(';');

            session.Log(@"@@@@ Custom Action CA_Preparation: Searching for an installation key (distributor/feature keys) from a previous installation:");

            foreach (var allowedDistributor in allowedDistrItems)
            {
                // Exact, case-sensitive match on the name part; an empty or unknown previous
                // distributor matches nothing.
                if (allowedDistributor.Substring(0, allowedDistributor.IndexOf(',')) == distributor)
                {
                    installationKey = allowedDistributor.Substring(allowedDistributor.IndexOf(',') + 1).Trim();
                    session.Log(@"@@@@ Custom Action CA_Preparation: Valid distributor from previous installation found. Installation key is: " + installationKey);
                    distributorFound = true;
                    if (distributorFound)
                    {
                        // check feature keys
                        bool argumentAllowed = false;
                        var allowedArg = allowedInstallationArguments.ToString();
                        var allowedArgItems = allowedArg.Split(';');

                        // A stored value such as "AD-NOAH-Action;" splits into the argument alone:
                        // the empty entry after the trailing ';' is left out.
                        string[] allfkeys = arguments.ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var fkey in allfkeys)
                        {
                            // Reset per key, so the flag after the loop reflects the last key
                            // checked. With no keys at all it stays false and nothing is appended.
                            argumentAllowed = false;
                            foreach (var allowedArgument in allowedArgItems)
                            {
                                if (fkey.TrimEnd(';') == allowedArgument)
                                {
                                    argumentAllowed = true;
                                    break;
                                }
                            }
                            // The first unknown key stops the check and leaves the flag false, so
                            // none of the stored feature keys are carried over.
                            if (!argumentAllowed)
                            {
                                argumentAllowed = false;
                                break;
                            }

                        }
                        if (argumentAllowed)
                        {
                            // Separators are turned back into spaces.
                            installationKey = installationKey + " " + arguments.Replace(';', ' ');
                            session.Log(@"@@@@ Custom Action CA_Preparation: Valid feature keys from previous installation found. Installation key is: " + installationKey);
                        }
                    }
                }
            }
            if (!distributorFound)
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: No valid distributor from previous installation found.");
            }
            // True even when the feature keys were rejected; in that case installationKey holds
            // the distributor token alone.
            return distributorFound;
        }


    }

    /// <summary>
    /// Directory actions linked by the properties UniqueInstallSubDir and VerifyInstallDirResult,
    /// with CAROLLBACKOFF="1" turning cancellations into NotExecuted.
    /// </summary>
    public class InstallDir
    {
        private const string Label = @"@@@@ Custom Action CA_Preparation: ";

        /// <summary>
        /// Stores the last folder name of INSTALLDIR in UniqueInstallSubDir for VerifyInstallDir.
        /// For "C:\Programs\Suite\App\" that is "App", because the empty piece after the trailing
        /// separator is dropped.
        /// </summary>
        [CustomAction]
        public static ActionResult GetUniqueInstallSubDir(Session session)
        {
            try
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: Begin GetUniqueInstallSubDir");

                var InstallDir = session["INSTALLDIR"];
                var FinalSubDir = "";

                // InstallDir is passed by ref but ExtractFinalSubDir does not change it; only
                // FinalSubDir is written.
                Int16 extractResult = ExtractFinalSubDir(session, ref InstallDir, ref FinalSubDir);
                // Extraction fails for an empty path, a null path or a path of separators only.
                // Then UniqueInstallSubDir is left unset and the installation goes on with
                // NotExecuted.
                if (extractResult != 1)
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: GetUniqueInstallSubDir could not extract the UniqueInstallSubDir of " + InstallDir + ".The installation will be canceled.");
                    string message = LocalizationHelper.GetLocalizedString(session, false, "STR_EXTRACTFINALSUBDIR_NO_ROLLBACK", "Failed to determine the data directory of the application.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal fitting software support person.", session["Manufacturer"]);
                    session.Log(Label + "Dialog shows warning: " + message);
                    MessageHelper.ShowMessage(session, false, message, MessageBoxIcon.Warning);
                    return ActionResult.NotExecuted;
                }

                session["UniqueInstallSubDir"] = FinalSubDir;

                session.Log(@"@@@@ Custom Action CA_Preparation: Successfully run GetUniqueInstallSubDir.");
                return ActionResult.Success;
            }
            #region Catch
            catch (Exception Ex)
            {
                try
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: GetUniqueInstallSubDir failed with exception: " + Ex);
                    string message = LocalizationHelper.GetLocalizedString(session, false, "STR_GETUNIQUEINSTALLSUBDIR_FAILED", "Failed to determine the data directory of the application.\nThe installation continues.");
                    session.Log(Label + "Dialog shows warning: " + message);
                    MessageHelper.ShowMessage(session, false, message, MessageBoxIcon.Warning);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted; // on logging or messaging failure let the installation go on
                }
            }
            #endregion
            finally
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: End GetUniqueInstallSubDir");
            }
        }

        /// <summary>
        /// Records "IlegalCharacter", "UniqueSubDirUsed", "OK" or "Failed" in
        /// VerifyInstallDirResult for EnforceInstallDirRequirements. It returns Failure itself only
        /// when a registered path cannot be split or an exception occurs, and only if rollback is
        /// not turned off.
        /// </summary>
        [CustomAction]
        public static ActionResult VerifyInstallDir(Session session)
        {
            // Read before the try so the catch block can still honour it.
            var CAROLLBACKOFF = session["CAROLLBACKOFF"];
            try
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: Begin VerifyInstallDir");
                // Any value other than "IlegalCharacter" or "UniqueSubDirUsed", including this
                // one, lets EnforceInstallDirRequirements pass.
                session["VerifyInstallDirResult"] = "Undefined";
                var Manufacturer = session["Manufacturer"];
                var Application = session["ProductFamily"];

                var InstallDir = session["INSTALLDIR"];
                var UniqueInstallSubDir = session["UniqueInstallSubDir"];
                var FinalSubDir = "";

                // The '#' check comes first and returns Success; cancelling is left to
                // EnforceInstallDirRequirements.
                if (ContainsForbiddenCharacter(session, InstallDir))
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: The installation path contains an invalid character: #");
                    session["VerifyInstallDirResult"] = "IlegalCharacter";
                    session.Log(@"@@@@ Custom Action CA_Preparation: End VerifyInstallDir");
                    return ActionResult.Success;
                }

                RegistryKey HKLM = Registry.LocalMachine;
                // Each value under the Instances key is read as the path of an installed instance;
                // the value names are only used to enumerate them.
                RegistryKey RegKeyVerInstances = HKLM.OpenSubKey(@"SOFTWARE\\" + Manufacturer + @"\" + Application + @"\Install" + @"\Instances");
                if (RegKeyVerInstances != null)
                {
                    var subKeyName = RegKeyVerInstances.GetValueNames();
                    for (int i = 0; i < subKeyName.Length; i++)
                    {
                        var Path = RegKeyVerInstances.GetValue(subKeyName[i]).ToString();
                        var dir = new DirectoryInfo(Path);
                        // Registered paths that no longer exist on disk are ignored.
                        if (dir.Exists)
                        {
                            Int16 extractResult = ExtractFinalSubDir(session, ref Path, ref FinalSubDir);
                            if (extractResult != 1)
                            {
                                session.Log(@"@@@@ Custom Action CA_Preparation: VerifyInstallDir could not extract the last subdirectory of " + Path + ".The installation will be canceled.");
                                string message = LocalizationHelper.GetLocalizedString(session, false, "STR_EXTRACTFINALSUBDIR_ROLLBACK", "Failed to determine the data directory of the application.\nWe are sorry but the installation has to be canceled.\nPlease reboot the PC and retry.", session["Manufacturer"]);
                                session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows error: " + message);
                                MessageHelper.ShowMessage(session, false, message, MessageBoxIcon.Error);
                                session.Log(@"@@@@ Custom Action CA_Preparation: End VerifyInstallDir");
                                // With rollback turned off the result is forced to "OK", so
                                // EnforceInstallDirRequirements will not cancel either.
                                if (CAROLLBACKOFF == "1")
                                {
                                    session.Log(@"@@@@ Custom Action CA_Preparation: Installation rollback is turned off");
                                    session["VerifyInstallDirResult"] = "OK";
                                    return ActionResult.NotExecuted;
                                }
                                return ActionResult.Failure;
                            }

                            // A conflict needs the registered instance's last folder to equal
                            // UniqueInstallSubDir, and INSTALLDIR to exist and hold an .exe at its
                            // top level. Example: registered "D:\Apps\Fit" with INSTALLDIR
                            // "C:\Other\Fit" containing an .exe gives "UniqueSubDirUsed". The .exe
                            // search is done in INSTALLDIR, not in the registered path.
                            if (UniqueInstallSubDir == FinalSubDir && Directory.Exists(InstallDir))
                            {
                                session.Log(@"@@@@ Custom Action CA_Preparation: UniqueInstallSubDir (" + UniqueInstallSubDir + ") found in registry. Checking ProgramDir for an existing application executable...");
                                var dirsWithExes = Directory.GetFiles(InstallDir, "*.exe", SearchOption.TopDirectoryOnly);

                                if (dirsWithExes.Length > 0)
                                {
                                    session.Log(@"@@@@ Custom Action CA_Preparation: An instance of this application seems to be installed under " + UniqueInstallSubDir + ". Please choose a different installation directory.");
                                    session["VerifyInstallDirResult"] = "UniqueSubDirUsed";
                                    session.Log(@"@@@@ Custom Action CA_Preparation: End VerifyInstallDir");
                                    return ActionResult.Success;
                                }
                            }
                        }
                    }
                    RegKeyVerInstances.Close();
                }
                // Reached when the Instances key is missing or no registered instance conflicts.
                session["VerifyInstallDirResult"] = "OK";

                return ActionResult.Success;
            }
            #region Catch
            catch (Exception Ex)
            {
                try
                {
                    // "Failed" does not make EnforceInstallDirRequirements cancel; the
                    // cancellation comes from the Failure returned below.
                    session["VerifyInstallDirResult"] = "Failed";
                    session.Log(@"@@@@ Custom Action CA_Preparation: VerifyInstallDir failed with exception: " + Ex);
                    string message = LocalizationHelper.GetLocalizedString(session, false, "STR_VERIFYINSTALLDIR_ROLLBACK", "Failed to verify the data directory of the application.\nWe are sorry but the installation has to be canceled.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal fitting software support person.", session["Manufacturer"]);
                    session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows error: " + message);
                    MessageHelper.ShowMessage(session, false, message, MessageBoxIcon.Error);
                    if (CAROLLBACKOFF == "1")
                    {
                        session.Log(@"@@@@ Custom Action CA_Preparation: Installation rollback is turned off");
                        session["VerifyInstallDirResult"] = "OK";
                        return ActionResult.NotExecuted;
                    }
                    return ActionResult.Failure;
                }
                catch
                {
                    return ActionResult.NotExecuted; // on logging or messaging failure let the installation go on
                }
            }
            #endregion
            finally
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: End VerifyInstallDir");
            }
        }

        /// <summary>
        /// Turns the verdict in VerifyInstallDirResult into a cancellation: Failure for
        /// "IlegalCharacter" or "UniqueSubDirUsed", or NotExecuted when CAROLLBACKOFF is "1".
        /// </summary>
        [CustomAction]
        public static ActionResult EnforceInstallDirRequirements(Session session)
        {
            var CAROLLBACKOFF = session["CAROLLBACKOFF"];
            try
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: Begin EnforceInstallDirRequirements");
                var VerifyInstallDirResult = session["VerifyInstallDirResult"];
                // Every other value, including "OK", "Failed", "Undefined" or an unset property,
                // falls through to Success.
                switch (VerifyInstallDirResult)
                {
                    case "IlegalCharacter":
                        session.Log(@"@@@@ Custom Action CA_Preparation: EnforceInstallDirRequirements has to cancel the installation because the installation path contains the forbidden character '#'.");
                        string message1 = LocalizationHelper.GetLocalizedString(session, false, "STR_INSTALLDIR_REQ_NOT_MET", "The installation path must not contain the character '#'. Please choose a different installation directory.\nThe installation will be canceled.");
                        session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows error: " + message1);
                        MessageHelper.ShowMessage(session, false, message1, MessageBoxIcon.Error);
                        if (CAROLLBACKOFF == "1")
                        {
                            session.Log(@"@@@@ Custom Action CA_Preparation: Installation rollback is turned off");
                            return ActionResult.NotExecuted;
                        }
                        return ActionResult.Failure;
                    case "UniqueSubDirUsed":
                        session.Log(@"@@@@ Custom Action CA_Preparation: EnforceInstallDirRequirements has to cancel the installation because the last subdirectory of the installation path is not unique.");
                        string message = LocalizationHelper.GetLocalizedString(session, false, "STR_UNIQUEINSTALLSUBDIR_REQ_NOT_MET", "The last subdirectory of the installation path is not unique. Please choose a different installation directory.\nThe installation will be canceled.");
                        session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows error: " + message);
                        MessageHelper.ShowMessage(session, false, message, MessageBoxIcon.Error);
                        if (CAROLLBACKOFF == "1")
                        {
                            session.Log(@"@@@@ Custom Action CA_Preparation: Installation rollback is turned off");
                            return ActionResult.NotExecuted;
                        }
                        return ActionResult.Failure;
                }
                session.Log(@"@@@@ Custom Action CA_Preparation: The installation directory mets all requirements. All is well.");

                session.Log(@"@@@@ Custom Action CA_Preparation: Successfully run EnforceInstallDirRequirements.");
                return ActionResult.Success;
            }
            #region Catch
            catch (Exception Ex)
            {
                try
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: EnforceInstallDirRequirements failed with exception: " + Ex);
                    string message = LocalizationHelper.GetLocalizedString(session, false, "STR_ENFORCEINSTALLDIRREQUIREMENTS_FAILED", "An exception occured while trying to ensure the InstallDir mets the requirements.\nThe installation continues.");
                    session.Log(@"@@@@ Custom Action CA_Preparation: Dialog shows warning: " + message);
                    MessageHelper.ShowMessage(session, false, message, MessageBoxIcon.Warning);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted; // on logging or messaging failure let the installation go on
                }
            }
            #endregion
            finally
            {
                session.Log(@"@@@@ Custom Action CA_Preparation: End EnforceInstallDirRequirements");
            }
        }

        /// <summary>
        /// A null path makes Contains throw, which lands in the catch and returns true, so the path
        /// is treated as forbidden.
        /// </summary>
        private static bool ContainsForbiddenCharacter(Session session, string installDir)
        {
            try
            {
                if (installDir.Contains("#"))
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: The installation path was checked for forbidden characters: '#' found. Please change the installation path.");
                    return true;
                }

                session.Log(@"@@@@ Custom Action CA_Preparation: The installation path was checked for forbidden characters: everything is well");
                return false;
            }
            catch (Exception e)
            {
                try
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: ContainsForbiddenCharacter failed with exeption: " + e);
                    return true;
                }
                catch
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Returns 1 with FinalSubDir set to the last non-empty piece after splitting on '/' and
        /// '\\', or 0 when splitting throws or no piece remains, since Last() throws on an empty
        /// sequence. Path is never changed.
        /// </summary>
        private static Int16 ExtractFinalSubDir(Session session, ref string Path, ref string FinalSubDir)
        {
            try
            {
                var PathElements = Path.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                FinalSubDir = PathElements.Last();
            }
            catch (Exception Ex)
            {
                try
                {
                    session.Log(@"@@@@ Custom Action CA_Preparation: ExtractFinalSubDir failed with exeption: " + Ex);
                    return 0;
                }
                catch
                {
                    return 0;
                }
            }
            // Reached only when the try completed, as every catch branch returns 0.
            return 1;
        }
    }
}
