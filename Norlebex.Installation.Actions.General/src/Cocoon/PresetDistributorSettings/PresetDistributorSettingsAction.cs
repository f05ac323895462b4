/*
 * Presets the installation key and writes it to INSTALLATIONKEY. Execute chooses the distributor
 * table and default key from Manufacturer. It then either takes C_INSTALLATIONKEY as is, or asks
 * ValidDistributorAndFeatureKeysSettingsExist to find PREV_DISTRIBUTOR in the table and to append
 * PREV_FEATUREKEYS when all of them are allowed. Each step is logged, and "End" is logged on every
 * exit. Any exception shows a warning and returns NotExecuted, leaving INSTALLATIONKEY unwritten.
 */
using System;
using System.Collections.Generic;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.General.Cocoon.Base;
using ActionResult = Microsoft.Deployment.WindowsInstaller.ActionResult;

namespace Norlebex.Installation.Actions.General.Cocoon.PresetDistributorSettings
{
    public class PresetDistributorSettingsAction : DistributorSettingsBase, ICustomAction
    {
        [InputParameter("Manufacturer", Required = true)]
        public string Manufacturer { get; set; }

        [InputParameter("PREV_DISTRIBUTOR", Required = true)]
        public string PreviousDistributor { get; set; }

        [InputParameter("PREV_FEATUREKEYS", Required = true)]
        public string PreviousFeatureKeys { get; set; }

        /// <summary>
        /// The literal "undefined" means that no key was given on the command line.
        /// </summary>
        [InputParameter("C_INSTALLATIONKEY", Required = true)]
        public string CommandLineInstallationKey { get; set; }

        [OutputParameter("INSTALLATIONKEY")]
        public string InstallationKey { get; set; }

        public ActionResult Execute(IActionContext context)
        {
            try
            {
                context.InfoFormat("PresetDistributorSettings");
                context.InfoFormat("Begin PresetDistributorSettings");                
                string manufacturer = Manufacturer;
                // Only the exact value "Argosy" selects the Argosy table and default key. Any
                // other manufacturer gets the Elroto ones.
                Dictionary<string, string> allowedDistributors = ElrotoDistributors;
                var installationKey = "Elroto";
                if (manufacturer == "Argosy")
                {
                    allowedDistributors = ArgosyDistributors;
                    installationKey = "Argosy";
                }
                var previousdistributor = PreviousDistributor;
                String previousAttributes = PreviousFeatureKeys;
                var commandLineInstallationKey = CommandLineInstallationKey;
                context.InfoFormat("Installation key from command line: " + commandLineInstallationKey);
                context.InfoFormat("Distributor setting from previous installation: " + previousdistributor);
                context.InfoFormat("Feature keys setting from previous installation: " + previousAttributes);                
                context.InfoFormat("Default installation key is: " + installationKey);
                var temporaryInstallationKey = String.Empty;
                // Any value other than "undefined", null included, becomes the key unchanged.
                // Nothing here checks it against the tables.
                if (commandLineInstallationKey != "undefined")
                {
                    installationKey = commandLineInstallationKey;
                    context.InfoFormat("The installation key from the command line is preset. The key will be verified later.");
                }
                else
                {
                    // temporaryInstallationKey is only written when a distributor matches. On a
                    // false result it stays empty and the default key is kept.
                    if (ValidDistributorAndFeatureKeysSettingsExist(context, allowedDistributors, previousdistributor, previousAttributes, ref temporaryInstallationKey))
                    {
                        installationKey = temporaryInstallationKey;
                        // A previous "Ralviza" distributor leaves the key empty, discarding any
                        // found key and feature keys.
                        if (previousdistributor == "Ralviza")
                        {
                            installationKey = String.Empty;
                        }
                        context.InfoFormat("The distributor and feature keys settings from a previous installation are valid. The installation key is set accordingly.");
                    }
                    else
                    {
                        context.InfoFormat("No valid existing distributor/feature keys settings found. Default installation key is used.");
                    }
                }
                // Reached only when no exception occurred, so after a failure the output keeps its
                // earlier value.
                InstallationKey = installationKey;
                context.InfoFormat("Installation key preset is: " + installationKey);
                context.InfoFormat("Successfully run PresetDistributorSettings.");
            }
            catch (Exception ex)
            {
                // Logging or the dialog may throw again. The inner catch still returns
                // NotExecuted, so the result is the same either way.
                try
                {
                    context.ErrorFormat("PresetDistributorSettings failed with exception: " + ex);
                    context.ShowMessage(LocalizationIds.PresetDistributorSettingsFailed, MessageIconType.Warning);
                    context.InfoFormat("Dialog shows information: " + LocalizationIds.PresetDistributorSettingsFailed);
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                // Runs on every exit, including the returns inside the catch.
                context.InfoFormat("End PresetDistributorSettings");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Looks up distributor in the table and, on a match, writes the mapped key to
        /// installationKey and appends the feature keys when every one of them is allowed. Example:
        /// with the Argosy table, distributor "ArgosyBrand" and arguments "AD-NOAH-Action;" give
        /// "Argosy AD-NOAH-Action ", with a trailing space from the replaced ';'. Dictionary keys
        /// are unique, so at most one entry matches even though the loop does not break.
        /// </summary>
        private static bool ValidDistributorAndFeatureKeysSettingsExist(IActionContext context, Dictionary<string, string> allowedDistributors, string distributor, String arguments, ref string installationKey)
        {
            var result = false;
            
            context.InfoFormat("Searching for an installation key (distributor/feature keys) from a previous installation:");

            foreach (KeyValuePair<string, string> keyPair in allowedDistributors)
            {
                if (keyPair.Key == distributor)
                {
                    installationKey = keyPair.Value.Trim();
                    context.InfoFormat("Valid distributor from previous installation found. Installation key is: " + installationKey);
                    result = true;

                    var allowed = false;
                    string[] args = AllowedInstallationArguments.Split(new char[] {';'});
                    // A null arguments value throws here, and Execute's catch turns that into
                    // NotExecuted. Empty entries, e.g. from the trailing ';' of the stored form, are left out.
                    String[] registrations = arguments.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);

                    // Every registration must be one of the allowed arguments, and the first one
                    // that is not stops the scan with allowed false. With no registrations,
                    // allowed stays false and nothing is appended.
                    foreach (string registerKey in registrations)
                    {
                        allowed = false;
                        foreach (string argumentKey in args)
                        {
                            if (registerKey.TrimEnd(new char[] {';'}) == argumentKey)
                            {
                                allowed = true;
                                break;
                            }
                        }
                        if (!allowed)
                        {
                            break;
                        }
                    }
                    if (allowed)
                    {
                        installationKey = installationKey + " " + arguments.Replace(';', ' ');
                        context.InfoFormat("Valid feature keys from previous installation found. Installation key is: " + installationKey);
                    }
                }
            }

            // result stays false when no table entry matches distributor, and installationKey is
            // then left untouched.
            if (!result)
            {
                context.InfoFormat("No valid distributor from previous installation found.");
            }

            return result;
        }
    }
}
