/*
 * Detects which version of the platform is present and turns the result into output flags. Execute
 * first resets NoahOld and NoNoahVersionFound. It then trusts the N4_INSTALLED and N4_VERSION
 * inputs if they describe version 4; otherwise it asks a version adapter for a version 3 install,
 * which is accepted only from 3.5 upward. A found version clears NoNoahVersionFound, and
 * validation sets NoahValid, NoahOld and, if allowed, NOAHINSTALLATION. Every path, including an
 * exception, returns Success.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;
using Norlebex.Installation.Libraries.Noah;

namespace Norlebex.Installation.Actions.Noah.NoahActions.CheckNoahIsValid
{
    [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Local", Justification = "Incorrect errors for custom actions")]
    public class CheckNoahIsValidAction : ICustomAction
    {
        /// <summary>
        /// Compared with the weighted number built in Noah3MinimumVersionInstalled, not with a
        /// Version object.
        /// </summary>
        private const Double ConstMinimalNoahVersionRequired = 3.5;

        [InputParameter("N4_INSTALLED", Required = false)]
        public string Noah4Installed
        {
            get;
            set;
        }

        [InputParameter("N4_VERSION", Required = false)]
        public string Noah4Version
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to "1"; any other value keeps a successful validation from setting
        /// NOAHINSTALLATION.
        /// </summary>
        [InputParameter("SetNoahInstallation", Default = "1")]
        public string SetNoahInstallation
        {
            get;
            set;
        }

        [OutputParameter("NoahVersion")]
        public string NoahVersion
        {
            get;
            set;
        }

        [OutputParameter("NVM")]
        public string NoahVersionMajor
        {
            get;
            set;
        }

        [OutputParameter("NoahValid")]
        public string NoahValid
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned only on success and only when SetNoahInstallation is "1"; no path in this class
        /// sets it to "0".
        /// </summary>
        [OutputParameter("NOAHINSTALLATION")]
        public string IsNoahInstallation
        {
            get;
            set;
        }

        [OutputParameter("NoahOld")]
        public string NoahOld
        {
            get;
            set;
        }

        [OutputParameter("NoahNoVersion")]
        public string NoNoahVersionFound
        {
            get;
            set;
        }

        /// <summary>
        /// Detects the platform version and sets the output flags. A missing install is not an
        /// error, and setup continues; an exception shows a warning and setup still continues.
        /// </summary>
        public ActionResult Execute(IActionContext context)
        {
            context.Status(LocalizationIds.StatusNoahGetVersion);
            // Runs before the try block, so the defaults hold even when an exception follows;
            // NoahValid, NoahVersion and NoahVersionMajor get no default here.
            SetInitialValues();
            try
            {
                // The version 4 path takes the version text from the inputs and skips the
                // minimum-version check entirely.
                if (IsNoah4())
                {
                    SetNoahVersionFound();
                    UpdateOutputParameterWithNoah4Version(context);
                    SetNoahValidationSuccess(context);
                }
                else
                {
                    //  Fallback to Noah 3
                    context.InfoFormat("Noah 4 not found");
                    INoahVersionAdapter versionAdapter = NoahAccessFactory.CreateNoahVersionAdapter();
                    Version version;
                    // A false result is not treated as an error: NoNoahVersionFound stays "1",
                    // NoahValid is not assigned, and the action still succeeds.
                    if (versionAdapter.TryGetNoahVersion(out version))
                    {
                        SetNoahVersionFound();
                        // Runs before validation so that the log line written there can include
                        // NoahVersion.
                        UpdateOutputParameterWithNoah3Version(context, version);
                        if (Noah3MinimumVersionInstalled(version))
                        {
                            SetNoahValidationSuccess(context);
                        }
                        else
                        {
                            NoahValidationFailure(context);
                        }
                    }
                    else
                    {
                        context.InfoFormat("Most likely Noah is not installed (...or not working properly)");
                    }
                }
                return ActionResult.Success;
            }
            catch (Exception exception)
            {
                context.ErrorFormat("NoahGetVersion failed with exception: {0}", exception);
                context.ErrorFormat("Dialog shows warning: {0}", LocalizationIds.MessagePresetInstallationFailed);
                context.ShowMessage(LocalizationIds.MessagePresetInstallationFailed, MessageIconType.Warning);
                // The message text says the installation continues, and Success is what the
                // installer receives.
                return ActionResult.Success;
            }
        }

        private void SetNoahVersionFound()
        {
            NoNoahVersionFound = "0";
        }

        private void SetInitialValues()
        {
            NoahOld = "0";
            NoNoahVersionFound = "1"; // We set this to 1 as default and unset it above if version found 
        }

        private void SetNoahValidationSuccess(ILogService logService)
        {
            NoahValid = "1";
            // "1" is the input's default, so NOAHINSTALLATION is set unless the installer passes
            // something else.
            if (this.SetNoahInstallation == "1")
            {
                IsNoahInstallation = "1";
            }
            logService.InfoFormat("Noah version is {0}.\nWe allow Noah installation.", NoahVersion);
        }

        private void NoahValidationFailure(ILogService logService)
        {
            NoahValid = "0";
            NoahOld = "1";
            logService.InfoFormat("Noah version is {0}.\nWe prevent Noah installation.", NoahVersion);
        }

        private void UpdateOutputParameterWithNoah4Version(ILogService context)
        {
            context.InfoFormat("Noah 4 assigned in input paramaters");
            NoahVersion = Noah4Version;
            NoahVersionMajor = "4";
        }

        private void UpdateOutputParameterWithNoah3Version(ILogService context, Version version)
        {
            context.InfoFormat("Successfully retrieved Noah 3 version.");
            NoahVersion = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
            NoahVersionMajor = string.Format(CultureInfo.InvariantCulture, "{0}", version.Major);
        }

        private bool IsNoah4()
        {
            // Both conditions are exact string comparisons; a null N4_VERSION does not equal
            // "undefined" and so passes.
            return Noah4Installed == "#1" && Noah4Version != "undefined";
        }

        private bool Noah3MinimumVersionInstalled(Version version)
        {
            // Example: 3.5 gives 3 + 0.5 = 3.5 and passes; 3.4 gives 3.4 and fails; 4.0 gives 4.0
            // and passes.
            var weightedNoahVersion = version.Major + version.Minor * 0.1;
            return weightedNoahVersion >= ConstMinimalNoahVersionRequired;
        }
    }

    /// <summary>
    /// Texts for this action: the status line shown at the start, and the warning shown when the
    /// exception path is taken.
    /// </summary>
    public static class LocalizationIds
    {
        public static readonly LocalizationId StatusNoahGetVersion = new LocalizationId("CheckNoahIsValid.StatusNoahGetVersion", "Checking Noah version...");
        public static readonly LocalizationId MessagePresetInstallationFailed = new LocalizationId("CheckNoahIsValid.MessagePresetInstallationFailed", "Preselection of the installation type (Noah/standalone) was not successful.\nThe installation continues.");
    }
}
