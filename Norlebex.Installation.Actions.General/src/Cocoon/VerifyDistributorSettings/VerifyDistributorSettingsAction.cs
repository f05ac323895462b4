/*
 * Checks an installation key, read from an installer property, against a distributor table chosen
 * by manufacturer and a list of allowed installation arguments. It then writes the distributor,
 * the accepted feature keys and a DistributorOK flag back as output properties. Execute chooses
 * the table, asks IsValidInstallationKey to split and classify the key, and decides the outcome
 * from the UI level when the key is rejected. An exception anywhere in the check falls back to a
 * default distributor named after the manufacturer.
 */
namespace Norlebex.Installation.Actions.General.Cocoon.VerifyDistributorSettings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cocoon.Base;
    using Common;
    using Microsoft.Deployment.WindowsInstaller;

	/// <summary>
	/// Action which verifies distributor settings on the server
	/// </summary>
	public class VerifyDistributorSettingsAction : DistributorSettingsBase, ICustomAction
	{
	    /// <summary>
	    /// Gets or sets the Manufacturer
	    /// </summary>
	    [InputParameter("Manufacturer", Required = true)]
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the UI level
        /// </summary>
        [InputParameter("UILevel", Required = true)]
        public string UiLevel { get; set; }

        /// <summary>
        /// Gets or sets the path of the installation key to read
        /// </summary>
        [InputParameter("INSTALLATIONKEY")]
        public string InstallationKeyToRead { get; set; }

        /// <summary>
        /// Gets or sets the path of the installation key to be written
        /// </summary>
        [OutputParameter("INSTALLATIONKEY")]
        public string InstallationKeyToWrite { get; set; }

        /// <summary>
        /// Gets or sets the distributor name
        /// </summary>
        [OutputParameter("DISTRIBUTOR")]
        public string Distributor { get; set; }

	    /// <summary>
	    /// Gets or sets the stringified boolean value of Distributor is okay.
	    /// </summary>
	    [OutputParameter("DistributorOK")]
        public string DistributorOk { get; set; }

	    /// <summary>
	    /// Gets or sets the name of the feature keys to be written
	    /// </summary>
	    [OutputParameter("FEATUREKEYS")]
	    public string Featurekeys { get; set; }

        /// <summary>
        /// Executes the custom action
        /// </summary>
        /// <param name="context">Installation context for communication</param>
        /// <returns>
        /// MSI Result change.
        /// </returns>
        public ActionResult Execute(IActionContext context)
        {
            // A null INSTALLATIONKEY makes the Contains call in IsValidInstallationKey throw, so
            // it ends up in the catch below with the manufacturer defaults instead of being
            // rejected as an invalid key.
            try
            {
                context.InfoFormat("{0}", "VerifyDistributorSettings");
                context.InfoFormat("Begin {0}", "VerifyDistributorSettings");
                // The Manufacturer property picks the distributor table; any value other than
                // "Argosy" falls back to the Elroto table.
                var allowedDistributors = this.Manufacturer == "Argosy" ? ArgosyDistributors : ElrotoDistributors;
                var currentInstallationKey = this.InstallationKeyToRead;
                // The key read in is copied to the output before validation, so every path that
                // leaves INSTALLATIONKEY untouched below still writes back the key that was read.
                this.InstallationKeyToWrite = this.InstallationKeyToRead;

                context.InfoFormat("Current installation key is: " + currentInstallationKey);

                string distributor;
                string featureKeys;
                string invalidInstallationArguments;
                // The featureKeys out value holds the accepted installation arguments, each
                // followed by ";", and becomes the FEATUREKEYS output.
                if (IsValidInstallationKey(context, allowedDistributors, currentInstallationKey, out distributor, out featureKeys, out invalidInstallationArguments))
                {
                    this.InstallationKeyToWrite = currentInstallationKey;
                    this.Distributor = distributor;
                    this.DistributorOk = "1";
                    this.Featurekeys = featureKeys;
                    context.InfoFormat("The current installation key is valid. Distributor and FeatureKeys are set accordingly.");
                }
                else
                {
                    context.InfoFormat("The current installation key is not valid.");
                    // UI level "5" is compared as a string. In that case DistributorOK is set to
                    // "0", the warning is shown, and execution continues to the Success return,
                    // which leaves the decision to later steps.
                    if (this.UiLevel == "5")
                    {
                        this.DistributorOk = "0";
                        context.ErrorFormat("Dialog shows warning: {0}", LocalizationIds.VerifyDistributorSettingsWrongKey);
                        context.ShowMessage(LocalizationIds.VerifyDistributorSettingsWrongKey, MessageIconType.Warning);
                    }
                    else
                    {
                        context.ErrorFormat("Dialog shows warning: {0}", LocalizationIds.VerifyDistributorSettingsWrongKeyNonFullUi);
                        context.ShowMessage(LocalizationIds.VerifyDistributorSettingsWrongKeyNonFullUi, MessageIconType.Warning);

                        // Propagate error to trigger errordialogaction
                        // Response codes of MSI should not overlap http://msdn.microsoft.com/en-us/library/windows/desktop/aa368072(v=vs.85).aspx
                        return ActionResult.Failure;
                    }
                }

                // Reached after a valid key or a rejected key at UI level "5". In the second case
                // Distributor may still be unset, so it can log as empty.
                context.InfoFormat("The selection is ('distributor'-'installaton key'): {0}-{1}", this.Distributor, this.InstallationKeyToWrite);

                context.InfoFormat("Successfully run {0}.", "VerifyDistributorSettings");
            }
            catch (Exception ex)
            {
                // The inner try protects the fallback itself. If logging or showing the message
                // throws, the action reports Failure instead of letting the exception escape.
                try
                {
                    context.InfoFormat("VerifyDistributorSettings failed with exception: {0}", ex);
                    // The defaults mirror the table choice in the try block: "Argosy" only when
                    // the manufacturer is exactly "Argosy", otherwise "Elroto". DistributorOk and
                    // Featurekeys are not set here.
                    this.InstallationKeyToWrite = "Elroto";
                    this.Distributor = "Elroto";
                    if (this.Manufacturer == "Argosy")
                    {
                        this.InstallationKeyToWrite = "Argosy";
                        this.Distributor = "Argosy";
                    }

                    context.ErrorFormat("Dialog shows warning: {0}", LocalizationIds.VerifyDistributorSettingsFailed);
                    context.ShowMessage(LocalizationIds.VerifyDistributorSettingsFailed, MessageIconType.Warning);

                    // Propagate warning to indicate failure even though a default value is set.
                    return ActionResult.NotExecuted;
                }
                catch
                {
				    return ActionResult.Failure;
                }
            }
            finally
            {
                // Runs on every return path, including the early Failure return and both catch
                // returns, so each run logs this closing entry.
                context.InfoFormat("{0}", "End VerifyDistributorSettings");
            }

            // Reached only when the key was valid, or when it was invalid at UI level "5".
            return ActionResult.Success;
        }

        /// <summary>
        /// A key is valid only if it contains no ";", exactly one space-separated token matches a
        /// distributor, and every other token is an allowed argument seen for the first time. For
        /// example, a key "D A" where D equals a trimmed table value and A is allowed gives
        /// distributor = that entry's key, installationArguments = "A;" and returns true. The match
        /// is exact and case-sensitive, and the out distributor is the dictionary key, not the
        /// token.
        /// </summary>
        private static bool IsValidInstallationKey(IActionContext context, Dictionary<string, string> allowedDistributors, string installationKey, out string distributor, out string installationArguments, out string invalidInstallationArguments)
	    {
            distributor = string.Empty;
            installationArguments = string.Empty;
	        invalidInstallationArguments = string.Empty;

            var distributorFound = false;
		    // A key containing ";" skips all parsing, leaves distributorFound false and is
		    // therefore rejected.
		    if (!installationKey.Contains(";"))
            {
                var installationArgumentParts = installationKey.Split(' ').ToList();
                foreach (var installationArgumentPart in installationArgumentParts)
	            {
	                var foundSomething = false;
                    // Once a distributor has matched, later tokens are no longer compared with the
                    // table. A second distributor token is then checked as an ordinary argument
                    // and fails unless it also appears in the allowed list.
                    if (!distributorFound)
                    {
                        foreach (var distributorEntry in allowedDistributors)
                        {
                            if (distributorEntry.Value.Trim() == installationArgumentPart)
                            {
                                distributor = distributorEntry.Key;
                                distributorFound = true;
                                foundSomething = true;
                                break;
                            }
                        }
                    }

                    if (!foundSomething)
                    {
                        var foundInstallationArgument = false;
                        var allowedInstallationArgumens = AllowedInstallationArguments.Split(';');
                        foreach (var allowedInstallationArgument in allowedInstallationArgumens)
                        {
                            // The Contains check stops an argument from being added twice. A
                            // repeated allowed argument leaves foundInstallationArgument false and
                            // is counted as invalid, which rejects the whole key.
                            if (allowedInstallationArgument == installationArgumentPart && !installationArguments.Contains(installationArgumentPart + ";"))
                            {
                                installationArguments = installationArguments + installationArgumentPart + ";";
                                foundInstallationArgument = true;
                                break;
                            }
                        }

                        if (!foundInstallationArgument)
                        {
                            invalidInstallationArguments = invalidInstallationArguments + installationArgumentPart;
                        }
                    }
                }
            }

            var logMessage = string.Format("Installation key check:\nInstallation key: {0}\nDistributor: {1}\nValid arguments: {2}\nInvalid arguments: {3}", installationKey, distributor, installationArguments, invalidInstallationArguments);
            context.InfoFormat(logMessage);
            context.DebugFormat(logMessage);
            // Both conditions are needed, so a key made only of allowed arguments is still
            // rejected when no distributor token is present.
            return distributorFound && invalidInstallationArguments.Length == 0;
        }
	}
}
