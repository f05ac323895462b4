/*
 * Computes the platform module ID for this product during setup and publishes it, with the legacy
 * ID from the same config, as output properties. Execute deserializes the config named by the
 * NoahConfigFile input, asks a registration adapter to combine the manufacturer ID and module ID,
 * and writes both IDs as invariant-culture strings. Any exception is logged and returns Failure,
 * or UserExit when CARollbackOff is "1". An error dialog is added only when NOAHINSTALLATION is
 * "1".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Libraries.Noah;

namespace Norlebex.Installation.Actions.Noah.NoahActions.CalculateNoahModuleId
{
    /// <summary>
    /// Properties marked InputParameter are the action's inputs and those marked OutputParameter
    /// are its results, which Execute fills.
    /// </summary>
    [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Local", Justification = "Incorrect errors for custom actions")]
    public class CalculateNoahModuleIdAction : ICustomAction
    {
        [InputParameter("Manufacturer", Required = false)]
        public string Manufacturer
        {
            get;
            set;
        }

        [InputParameter("NoahConfigFile", Required = true)]
        public string NoahRegistrationConfig
        {
            get;
            set;
        }

        /// <summary>
        /// Compared with the exact text "1"; any other value, null included, means no dialog is
        /// shown on failure.
        /// </summary>
        [InputParameter("NOAHINSTALLATION", Required = true)]
        public string IsNoahInstallation
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to "0"; only the exact text "1" turns a failure into UserExit instead of
        /// Failure.
        /// </summary>
        [InputParameter("CARollbackOff", Required = false, Default = "0")]
        public string DisableRollback
        {
            get;
            set;
        }

        [OutputParameter("CalculatedNoahModuleId")]
        public string CalculatedNoahModuleId
        {
            get;
            set;
        }

        [OutputParameter("LegacyNoahModuleId")]
        public string LegacyNoahModuleId
        {
            get;
            set;
        }

        /// <summary>
        /// Set by Execute from the deserialized config; it stays unset if deserialization throws.
        /// </summary>
        public NoahRegistrationParameters InputParameters
        {
            get;
            private set;
        }

        public ActionResult Execute(IActionContext context)
        {
            try
            {
                context.Status(LocalizationIds.StatusCalculatingNoahModuleId);

                // The NoahConfigFile input is read directly here, without the ValidateConfig check
                // that the registration actions run first.
                InputParameters = NoahAccessFactory.Deserialize(NoahRegistrationConfig);
                var registrationAdapter = NoahAccessFactory.CreateNoahRegistrationAdapter();

                int calculatedId = registrationAdapter.CalculateNoahModuleId(InputParameters.ManufacturerId, InputParameters.ModuleId);
                // Invariant culture keeps the output text independent of the machine's regional
                // settings.
                CalculatedNoahModuleId = calculatedId.ToString(CultureInfo.InvariantCulture);
                LegacyNoahModuleId = InputParameters.LegacyNoahModuleId.ToString(CultureInfo.InvariantCulture);

                return ActionResult.Success;
            }
            catch (Exception exception)
            {
                context.ErrorFormat("Error in SetNoahModuleIdsAction: {0}", exception);
                // The exception is logged in every case; only the dialog depends on the
                // installation flag.
                if (InstallationIsNoahInstallation())
                {
                    context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageSetModuleIdsFailed, Manufacturer);
                    context.ShowMessage(LocalizationIds.MessageSetModuleIdsFailed, MessageIconType.Error, Manufacturer);
                }
                if (RollbackIsDisabled())
                {
                    context.InfoFormat("Installation rollback is turned off");
                    return ActionResult.UserExit;
                }
                return ActionResult.Failure;
            }
        }

        private bool RollbackIsDisabled()
        {
            return DisableRollback == "1";
        }

        private bool InstallationIsNoahInstallation()
        {
            return IsNoahInstallation == "1";
        }
    }
}
