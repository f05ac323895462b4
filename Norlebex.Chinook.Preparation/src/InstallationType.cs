/*
 * Installer custom action that decides whether Noah integration is offered and publishes the
 * result through session properties. It first resets NoahValid, NOAHINSTALLATION and NoahOld to
 * "0" and NoahNoVersion to "1". Unless the product is the production build, it then looks for a
 * Noah 4 version in the N4_INSTALLED and N4_VERSION properties, and otherwise asks VersionAccess
 * for an installed Noah version. A Noah 4 hit, or a version of at least 3.5, sets NoahValid and
 * NOAHINSTALLATION to "1"; an older version sets NoahOld instead. An exception is logged, shown as
 * a warning and turned into SkipRemainingActions.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using System.Windows.Forms;
using Norlebex.Chinook.Installation.Noah;

namespace Norlebex.Chinook.Preparation
{
    public class InstallationType
    {
        private const string Label = "@@@@ Custom Action CA_Preparation: ";

        [CustomAction]
        public static ActionResult PresetInstallationType(Session session)
        {
            try
            {
                session.Log(Label + "Begin PresetInstallationType");

                string n4Version = " - ";
                bool noah4available = false;
                Version noahVersionVerInt = new Version(0, 0, 0, 0);

                // These defaults are written before any lookup. The early return when no Noah is
                // found therefore leaves NoahNoVersion at "1" and both enable flags at "0".
                session["NoahValid"] = "0";
                session["NOAHINSTALLATION"] = "0";
                session["NoahOld"] = "0";
                session["NoahNoVersion"] = "1";

                // For this exact product name no lookup is done, and NoahNoVersion keeps its
                // default "1".
                if (session["ProductName"] == "Elroto Target [Production]")
                {
                    session.Log(Label + "Production version: Noah features are deactivated");
                    session["NoahValid"] = "0";
                    session["NOAHINSTALLATION"] = "0";
                }
                else
                {

                    session.Log(Label + "Trying to read Noah 4 version...");

                    string n4AvailableBySOFTWAREElrotoTarget = session["N4_INSTALLED"];
                    string n4VersionBySOFTWAREElrotoTarget = session["N4_VERSION"];
                    // All three conditions must hold: the installed flag is exactly "#1", and the
                    // version is neither empty nor the literal "undefined".
                    if (n4AvailableBySOFTWAREElrotoTarget == "#1" && n4VersionBySOFTWAREElrotoTarget != "undefined" && !string.IsNullOrEmpty(n4VersionBySOFTWAREElrotoTarget))
                    {
                        noah4available = true;
                        n4Version = n4VersionBySOFTWAREElrotoTarget;
                        session.Log(Label + "Noah 4 seems to be installed.");
                    }
                    else
                    {
                        session.Log(Label + "Noah 4 version could not be found.");
                        session.Log(Label + "Trying to read Noah 3 version...");

                        Chinook.Installation.Noah.VersionAccess versionAccess = new Chinook.Installation.Noah.VersionAccess();
                        if (!versionAccess.TryGetNoahVersionThreadApartmentAware(out noahVersionVerInt))
                        {
                            session.Log(Label + "Most likely Noah is not installed (...or not working properly)");
                            // This returns Success from inside the try. The finally block still
                            // logs the end line, but "Successfully run" is not logged.
                            return ActionResult.Success;
                        }
                        n4Version = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", noahVersionVerInt.Major, noahVersionVerInt.Minor, noahVersionVerInt.Build, noahVersionVerInt.Revision);
                        session.Log(Label + "Successfully retrieved Noah version.");
                    }
                    session["NoahNoVersion"] = "0";
                    session["NoahVersion"] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0})", n4Version);
                    session.Log(Label + "Noah version is: " + n4Version);
                    // Example: version 3.5.x.x gives 3 + 5 × 0.1 = 3.5, which meets the 3.5
                    // threshold below. Version 3.4 gives 3.4, which sets NoahOld instead.
                    double noahVersionMajorMinor = noahVersionVerInt.Major + noahVersionVerInt.Minor * 0.1; //minor version has only one digit, so use 0.1

                    if (noah4available == true || noahVersionMajorMinor >= 3.5)
                    {
                        session["NoahValid"] = "1";
                        session["NOAHINSTALLATION"] = "1";
                    }
                    else
                    {
                        session["NoahOld"] = "1";

                    }

                }

                session.Log(Label + "Successfully run PresetInstallationType.");
            }
            catch (Exception exc)
            {
                // The inner try keeps a failing log call or dialog from escaping. Both paths
                // return SkipRemainingActions.
                try
                {
                    session.Log(Label + "PresetInstallationType failed with exception: " + exc);
                    string warning = Chinook.Helpers.LocalizationHelper.GetLocalizedString(session, false, "STR_PRESETINSTALLATIONTYPE_FAILED", "Preselection of the installation type (Noah/standalone) was not successful.\nThe installation continues.");
                    session.Log(Label + "Dialog shows warning: " + warning);
                    Chinook.Helpers.MessageHelper.ShowMessage(session, false, warning, MessageBoxIcon.Warning);
                    return ActionResult.SkipRemainingActions; // Don't throw an exception. Let the installation proceed with the installation type selection as described in agent properties.
                }
                catch
                {
                    return ActionResult.SkipRemainingActions; // Don't throw an exception. Let the installation proceed with the installation type selection as described in agent properties.
                }
            }
            finally
            {

                session.Log(Label + "End PresetInstallationType");
            }

            return ActionResult.Success;

        }
    }
}
