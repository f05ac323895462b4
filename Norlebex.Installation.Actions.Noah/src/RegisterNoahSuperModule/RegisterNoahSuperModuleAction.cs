/*
 * Registers the product's supermodule with the platform, following the same steps as the normal
 * module registration but using the super logo, super name and super ID. Execute validates the
 * config path, deserializes the file the validator returns, checks the super logo DLL against a
 * module directory, rewrites the logo path and name, and calls the registration adapter. Each of
 * its four failure paths repeats the failed status, log line and warning inline and returns
 * Success, so setup continues. Unlike the normal module action, it sets no product GUID.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Libraries.Noah;

namespace Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahSuperModule
{
    [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Local", Justification = "Incorrect errors for custom actions")]
    public class RegisterNoahSuperModuleAction : ICustomAction
    {
        [InputParameter("Version", Default = "")]
        public string Version
        {
            get;
            set;
        }

        [InputParameter("Manufacturer", Required = false)]
        public string Manufacturer
        {
            get;
            set;
        }

        /// <summary>
        /// The getter is private; when the value is empty, the module directory from the config
        /// file is used instead.
        /// </summary>
        [InputParameter("ModuleDirectory", Required = false)]
        public string ModuleDirectory
        {
            private get; set;
        }

        [InputParameter("NoahConfigFile", Required = true)]
        public string NoahRegistrationConfig
        {
            get;
            set;
        }

        [InputParameter("OrgProductName", Required = false)]
        public string OrgProductName
        {
            get;
            set;
        }

        /// <summary>
        /// Set from the deserialized config; SuperLogoDllPath and SuperModuleName are overwritten
        /// before registration.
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
                context.Status(LocalizationIds.StatusRegisterSuperModule);
                string registrationParametersFile;
                string failureReason;
                // On failure, failureReason is logged as the format string itself and the step
                // ends with the warning.
                if (!NoahValidation.ValidateConfig(NoahRegistrationConfig, ModuleDirectory, out registrationParametersFile, out failureReason))
                {
                    context.ErrorFormat(failureReason);
                    context.Status(LocalizationIds.StatusRegisterSuperModuleFailed);
                    context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageRegistrationFailed, OrgProductName, Manufacturer);
                    context.ShowMessage(LocalizationIds.MessageRegistrationFailed, MessageIconType.Warning, OrgProductName, Manufacturer);
                    return ActionResult.Success;
                }

                // The path resolved by ValidateConfig is read here, not the raw NoahConfigFile
                // input.
                InputParameters = NoahAccessFactory.Deserialize(registrationParametersFile);
                if (InputParameters == null)
                {
                    context.ErrorFormat("Failed to create Input Parameters. Problem while deserializing NOAH config file.");
                    context.Status(LocalizationIds.StatusRegisterSuperModuleFailed);
                    context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageRegistrationFailed, OrgProductName, Manufacturer);
                    context.ShowMessage(LocalizationIds.MessageRegistrationFailed, MessageIconType.Warning, OrgProductName, Manufacturer);
                    return ActionResult.Success;
                }

                string logoPath;
                // Needs InputParameters, because an empty ModuleDirectory input falls back to the
                // config's directory.
                string moduleDirectory = GetModuleDirectory();
                if (!NoahValidation.ValidateLogo(InputParameters.SuperLogoDllPath, moduleDirectory, out logoPath))
                {
                    context.ErrorFormat("Can not find Noah logo. Config path '{0}'; ModuleDirectory '{1}'", InputParameters.SuperLogoDllPath, moduleDirectory);
                    context.Status(LocalizationIds.StatusRegisterSuperModuleFailed);
                    context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageRegistrationFailed, OrgProductName, Manufacturer);
                    context.ShowMessage(LocalizationIds.MessageRegistrationFailed, MessageIconType.Warning, OrgProductName, Manufacturer);
                    return ActionResult.Success;
                }
                var registrationAdapter = NoahAccessFactory.CreateNoahRegistrationAdapter();

                // Both overrides must be in place before SuperModuleRegistrationParameters is
                // built from InputParameters.
                InputParameters.SuperLogoDllPath = logoPath;
                InputParameters.SuperModuleName = GetModuleName();

                ISuperModuleRegistrationParameters superRegistrationParameters = new SuperModuleRegistrationParameters(InputParameters);
                // Registered under the config's SuperModuleId, which this action does not change.
                registrationAdapter.RegisterSuperModule(InputParameters.SuperModuleId, superRegistrationParameters);

                context.InfoFormat("Noah supermodule registered successfully.");
                context.Status(LocalizationIds.StatusRegisterSuperModuleCompleted);
                return ActionResult.Success;
            }
            catch (Exception exception)
            {
                context.ErrorFormat("Failed to register Noah supermodule: {0}", exception);
                context.Status(LocalizationIds.StatusRegisterSuperModuleFailed);
                context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageRegistrationFailed, OrgProductName, Manufacturer);
                context.ShowMessage(LocalizationIds.MessageRegistrationFailed, MessageIconType.Warning, OrgProductName, Manufacturer);
                return ActionResult.Success;
            }
        }

        /// <summary>
        /// Appends Version after a space, so "Suite" and "3.0" give "Suite 3.0"; a null, empty or
        /// whitespace-only Version leaves the config name unchanged.
        /// </summary>
        private string GetModuleName()
        {
            if (!string.IsNullOrWhiteSpace(Version))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", InputParameters.SuperModuleName, Version);
            }

            return InputParameters.SuperModuleName;
        }

        /// <summary>
        /// Returns the input directory if it is non-empty, otherwise the config's ModuleDirectory;
        /// InputParameters must already be set.
        /// </summary>
        private string GetModuleDirectory()
        {
            if (string.IsNullOrEmpty(ModuleDirectory))
            {
                return InputParameters.ModuleDirectory;
            }

            return ModuleDirectory;
        }
    }
}
