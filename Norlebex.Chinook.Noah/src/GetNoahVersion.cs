/*
 * Windows Installer custom action that detects an installed Noah version and writes it into the
 * session properties NVM and NoahVersion. When the product name matches the production value, it
 * only logs and sets nothing. Otherwise it first uses the N4_INSTALLED and N4_VERSION properties
 * and falls back to querying VersionAccess. If neither finds a version, it returns Success without
 * setting properties. Exceptions are logged, a localized warning is shown, and NotExecuted is
 * returned so setup continues.
 */
using System;
using System.Globalization;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Chinook.Helpers;
using Norlebex.Chinook.Installation.Noah;
using System.Windows.Forms;

namespace Norlebex.Chinook.Noah
{
    public class GetNoahVersion
    {
        private const string Label = "@@@@ Custom Action CA_Noah: ";

        [CustomAction]
        public static ActionResult NoahGetVersion(Session session)
        {
            try
            {
                session.Log("@@@@ Custom Action CA_Noah: Begin NoahGetVersion");

                string noahVersion = " - ";
                string noahVersionMajor = string.Empty;

                if (session["ProductName"] == "Elroto Target [Production]")
                {
                    session.Log("@@@@ Custom Action CA_Noah: Production version: Noah features are deactivated");
                }
                else
                {
                    session.Log("@@@@ Custom Action CA_Noah: Trying to read Noah 4 version...");

                    // Read Noah 4 version
                    var noah4isInstalled = session["N4_INSTALLED"];
                    var noah4Version = session["N4_VERSION"];

                    // Both checks must pass: N4_INSTALLED must be exactly "#1" and N4_VERSION must
                    // not be "undefined". Otherwise the Noah 3 lookup runs.
                    if ((noah4isInstalled == "#1") && (noah4Version != "undefined"))
                    {
                        noahVersion = noah4Version;
                        noahVersionMajor = "4";
                        session.Log("@@@@ Custom Action CA_Noah: Noah 4 seems to be installed.");
                    }
                    else
                    {
                        session.Log("@@@@ Custom Action CA_Noah: Noah 4 version could not be found.");

                        session.Log("@@@@ Custom Action CA_Noah: Trying to read Noah 3 version...");

                        // Read Noah 3 version
                        var noahVersionAccess = new VersionAccess();
                        System.Version version = null;
                        // If the lookup fails, this early return skips setting NVM and
                        // NoahVersion, so they keep whatever values they already had. The finally
                        // block still logs the end message.
                        if (noahVersionAccess.TryGetNoahVersionThreadApartmentAware(out version) == false)
                        {
                            session.Log("@@@@ Custom Action CA_Noah: Most likely Noah is not installed (...or not working properly)");
                            return ActionResult.Success;
                        }

                        noahVersion = String.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", version.Major,
                                                    version.Minor, version.Build, version.Revision);
                        noahVersionMajor = String.Format(CultureInfo.InvariantCulture, "{0}", version.Major);

                        session.Log("@@@@ Custom Action CA_Noah: Successfully retrieved Noah version.");
                    }

                    session["NVM"] = noahVersionMajor;
                    session.Log("@@@@ Custom Action CA_Noah: Noah major version (NVM) is: " + noahVersionMajor);

                    // The stored value is wrapped in parentheses, so an N4_VERSION of "4.12"
                    // becomes "(4.12)".
                    session["NoahVersion"] = String.Format(CultureInfo.InvariantCulture, "({0})", noahVersion);
                    session.Log("@@@@ Custom Action CA_Noah: Noah version is: " + noahVersion);
                }
                session.Log("@@@@ Custom Action CA_Noah: Successfully run NoahGetVersion.");
            }
            catch (Exception ex)
            {
                // This nested try makes sure a failure while logging, localizing or showing the
                // dialog still ends in NotExecuted instead of an exception leaving the custom
                // action.
                try
                {
                    //Do not fail the complete installation if anything was wrong.
                    session.Log("@@@@ Custom Action CA_Noah: NoahGetVersion failed with exception: " + ex);

                    //Info dialog
                    var messageToUser = LocalizationHelper.GetLocalizedString(session, false,
                                                                              "STR_PRESETINSTALLATIONTYPE_FAILED",
                                                                              "Preselection of the installation type (Noah/standalone) was not successful.\nThe installation continues.");
                    session.Log("@@@@ Custom Action CA_Noah: Dialog shows warning: " + messageToUser);
                    MessageHelper.ShowMessage(session, false, messageToUser, MessageBoxIcon.Warning);
                    // NotExecuted is returned instead of Failure, matching the intent to let setup
                    // continue.
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                // This runs after every exit path, including the early return and both NotExecuted
                // returns.
                session.Log("@@@@ Custom Action CA_Noah: End NoahGetVersion");
            }
            // Reached after the production skip and after either successful detection path.
            return ActionResult.Success;
        }
    }
}
