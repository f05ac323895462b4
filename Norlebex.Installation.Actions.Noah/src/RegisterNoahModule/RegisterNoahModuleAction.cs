/*
 * Registers this product as a normal module with the platform during setup. Execute validates the
 * config path, deserializes the file that the validator returns, and resolves the logo DLL against
 * a module directory. It then overrides the logo path, product GUID and module name before handing
 * the parameters to the registration adapter. Every failure, whether a failed check or an
 * exception, goes through SetStatusAndShowMessage and still returns Success, so registration
 * problems never stop the installation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Libraries.Noah;

namespace Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahModule
{
    [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Local", Justification = "Incorrect errors for custom actions")]
    public class RegisterNoahModuleAction : ICustomAction
    {
        [InputParameter("Version", Default = "")]
        public string Version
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

        [InputParameter("Manufacturer", Required = false)]
        public string Manufacturer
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

        [InputParameter("ProductGuid", Required = false, Default = "")]
        public string ProductGuid
        {
            get;
            set;
        }

        /// <summary>
        /// The getter is private, so only this class reads the value; when it is empty, the
        /// config's own directory is used.
        /// </summary>
        [InputParameter("ModuleDirectory", Required = false)]
        public string ModuleDirectory
        {
            private get; set;
        }


        /// <summary>
        /// Filled from the config file; Execute overwrites its LogoDllPath, ProductGuid and
        /// ModuleName before registration.
        /// </summary>
        public NoahRegistrationParameters InputParameters
        {
            get;
            private set;
        }
      
        /// <summary>
        /// Every failure path logs, shows the same warning and returns Success, as the warning says
        /// the installation continues.
        /// </summary>
        public ActionResult Execute(IActionContext context)
        {
            try
            {
                context.Status(LocalizationIds.StatusRegisterNormalModule);

                string registrationParametersFile;
                string failureReason;
                // The validator passes back the config file path to use, so deserialization reads
                // registrationParametersFile, not the raw input.
                if (!NoahValidation.ValidateConfig(NoahRegistrationConfig, ModuleDirectory, out registrationParametersFile, out failureReason))
                {
                    context.ErrorFormat(failureReason);
                    SetStatusAndShowMessage(context, OrgProductName, Manufacturer);
                    return ActionResult.Success;
                }

                InputParameters = NoahAccessFactory.Deserialize(registrationParametersFile);
                if (InputParameters == null)
                {
                    context.ErrorFormat("Failed to create Input Parameters. Problem while deserializing NOAH config file.");
                    SetStatusAndShowMessage(context, OrgProductName, Manufacturer);
                    return ActionResult.Success;
                }

                string logoPath;
                // Resolved after deserialization because the fallback directory comes from
                // InputParameters.
                string moduleDirectory = GetModuleDirectory();
                if (!NoahValidation.ValidateLogo(InputParameters.LogoDllPath, moduleDirectory, out logoPath))
                {
                    context.ErrorFormat("Can not find Noah logo. Config path '{0}'; ModuleDirectory '{1}'", InputParameters.LogoDllPath, moduleDirectory);
                    SetStatusAndShowMessage(context, OrgProductName, Manufacturer);
                    return ActionResult.Success;
                }
                var registrationAdapter = NoahAccessFactory.CreateNoahRegistrationAdapter();
                // These three assignments must come before the wrapper is built from
                // InputParameters a few lines below.
                InputParameters.LogoDllPath = logoPath;
                // GetProductGuid already writes a parsed input into InputParameters, so this
                // assignment stores the same value again.
                InputParameters.ProductGuid = GetProductGuid();
                InputParameters.ModuleName = GetModuleName();
                INormalModuleRegistrationParameters registrationParameters = new NormalModuleRegistrationParameters(InputParameters);
                registrationAdapter.RegisterNormalModule(InputParameters.ModuleId, registrationParameters);
               
                context.InfoFormat("Noah module registered successfully.");
                context.Status(LocalizationIds.StatusRegisterNormalModuleCompleted);
                return ActionResult.Success;
            }
            catch (Exception exception)
            {
                context.ErrorFormat("Failed to register Noah module: {0}", exception);
                SetStatusAndShowMessage(context, OrgProductName, Manufacturer);
                return ActionResult.Success;
            }
        }

        /// <summary>
        /// Appends the Version input after one space, so "Fitting" and "2.1" give "Fitting 2.1"; a
        /// whitespace-only Version is still appended here, unlike in the supermodule action.
        /// </summary>
        private string GetModuleName()
        {
            if (!string.IsNullOrEmpty(Version))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", InputParameters.ModuleName, Version);
            }
            else
            {
                return InputParameters.ModuleName;
            }
        }

        /// <summary>
        /// Static helper shared by every failure path: it sets the failed status, logs, and shows
        /// the warning with orgProductName as {0} and manufacturer as {1}.
        /// </summary>
        private static void SetStatusAndShowMessage(IActionContext context, string orgProductName, string manufacturer)
        {
            context.Status(LocalizationIds.StatusRegisterNormalModuleFailed);
            context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageRegistrationFailed, orgProductName, manufacturer);
            context.ShowMessage(LocalizationIds.MessageRegistrationFailed, MessageIconType.Warning, orgProductName, manufacturer);
        }

        private Guid? GetProductGuid()
        {
            // A non-empty input takes precedence over the config value; text that is not a GUID
            // makes the Guid constructor throw, and Execute's catch turns that into the usual
            // warning.
            if (!string.IsNullOrEmpty(ProductGuid))
            {
                InputParameters.ProductGuid = new Guid(ProductGuid);
            }
            // With empty input, the config's value is returned unchanged, and that value may be
            // null.
            return InputParameters.ProductGuid;
        }

        /// <summary>
        /// Returns the input directory if it is non-empty, otherwise the directory from the config;
        /// it must only run after InputParameters is set.
        /// </summary>
        private string GetModuleDirectory()
        {
            if (string.IsNullOrEmpty(ModuleDirectory))
            {
                return InputParameters.ModuleDirectory;
            }
            else
            {
                return ModuleDirectory;
            }
        }
    }
}
