/*
 * Works out the installation key from the manufacturer, a key given on the command line, and the
 * distributor and feature keys of a previous installation, then stores it in InstallationKey.
 * Execute picks the default distributor list and key for the manufacturer. It then either takes
 * C_InstallationKey as is, or asks ValidDistributorAndFeatureKeysSettingsExist to look up
 * PreviousDistributor in that list and to append PreviousAttributes when every one of them is
 * allowed. The input properties are read when Execute runs, and InstallationKey and
 * PreviousDistributorFound are written only by it. Any exception ends the action with NotExecuted
 * and leaves InstallationKey as it was.
 */
using System;
using Norlebex.Installation.Actions.Common;
using ActionResult = Microsoft.Deployment.WindowsInstaller.ActionResult;

namespace Norlebex.Installation.Actions.General.Application.GetInstallationDistributor
{
    public class GetInstallationDistributorActionOld : ICustomAction
    {
        const string Label = "@@@@ Custom Action CA_Preparation: ";
        /// <summary>
        /// Pairs of distributor name and installation key, written "name,key" and separated by ';'.
        /// Every entry needs a comma, or the lookup's Substring call throws.
        /// </summary>
        const string elrotoDistributors = "Elroto,Elroto;Ralviza,SU20HR14;NHS,NH514LSU;Alreza,Y2014V01";
        const string argosyDistributors = "Argosy,Argosy";
        /// <summary>
        /// Feature keys that may be carried over, separated by ';'. It holds a single entry.
        /// </summary>
        const string allowedInstallationArguments = "AD-NOAH-Action";
        public string Manufacturer { get; set; }
        public string PreviousDistributor { get; set; }
        public string PreviousAttributes { get; set; }
        public string C_InstallationKey { get; set; }
        public string InstallationKey { get; private set; }
        public bool PreviousDistributorFound { get; private set; }

        public ActionResult Execute(IActionContext context)
        {
            try
            {
                string allowedDistributors = elrotoDistributors;
                string installationKey = "Elroto";
                // Only the exact, case-sensitive value "Argosy" switches to the Argosy list and
                // key. Any other manufacturer, null included, keeps the Elroto defaults.
                if (Manufacturer == "Argosy")
                {
                    allowedDistributors = argosyDistributors;
                    installationKey = "Argosy";
                }
                string PreviousInstallationKey = String.Empty;
                // Any value other than the literal "undefined", null included, is taken as the key
                // without being checked against either list.
                if ((C_InstallationKey != "undefined"))
                {
                    installationKey = C_InstallationKey;
                }
                else
                {
                    if (ValidDistributorAndFeatureKeysSettingsExist(allowedDistributors, PreviousDistributor, PreviousAttributes, ref PreviousInstallationKey))
                    {
                        installationKey = PreviousInstallationKey;
                        // For a previous "Ralviza" distributor the key is cleared to empty, even
                        // when feature keys were appended.
                        if (PreviousDistributor == "Ralviza")
                        {
                            installationKey = String.Empty;
                        }
                    }
                }
                InstallationKey = installationKey;

            }
            catch
            {
                // Both branches return NotExecuted, so any failure during the lookup ends the
                // action without InstallationKey being set.
                try
                {
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }

            return ActionResult.Success;
        }

        private bool ValidDistributorAndFeatureKeysSettingsExist(string allowedDistributors, string previousdistributor, string previousAttributes, ref string installationKey)
        {
            string[] allDistributors = allowedDistributors.Split(new char[] {';'});
            // search for an installation key

            foreach (string distributor in allDistributors)
            {
                if (distributor.Substring(0, distributor.IndexOf(',')) == previousdistributor)
                {
                    installationKey = distributor.Substring(distributor.IndexOf(',') + 1).Trim();
                    // The flag is only ever set to true here, so the method returns whether some
                    // entry matched. The loop does not stop at the first match.
                    PreviousDistributorFound = true;
                    if (PreviousDistributorFound) //distributor key found
                        //Search for featurekeys if any
                    {
                        bool allowed = false;
                        string[] arguments = allowedInstallationArguments.Split(new char[] {';'});
                        // Empty entries, such as the one after a trailing ';', are dropped. A null
                        // previousAttributes makes Split throw, which Execute turns into
                        // NotExecuted.
                        string[] register = previousAttributes.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string registerKey in register)
                        {
                            allowed = false;
                            foreach (string argumentKey in arguments)
                            {
                                if (registerKey.TrimEnd(new char[] {';'}) == argumentKey)
                                {
                                    allowed = true;
                                    break;
                                }
                            }
                            // One attribute outside the allowed list stops the scan with allowed
                            // false, so no feature keys are appended. With no attributes at all,
                            // allowed also stays false.
                            if (!allowed)
                            {
                                allowed = false;
                                break;
                            }
                        }
                        // Replace turns every ';' into a space, so for the key "Argosy" the stored
                        // form "AD-NOAH-Action;" gives "Argosy AD-NOAH-Action " with a trailing
                        // space.
                        if (allowed)
                        {
                            // Example: key "Elroto" with attributes "AD-NOAH-Action" gives
                            // "Elroto AD-NOAH-Action".
                            installationKey = installationKey + " " + previousAttributes.Replace(';', ' ');
                        }
                    }
                }
            }

            return PreviousDistributorFound;
        }
    }
}
