/*
 * Unregisters a Noah supermodule as an MSI custom action. It follows the same steps as the
 * normal-module action: deserialize the NoahConfigFile parameter, create the adapter, then call
 * UnregisterSuperModule with ManufacturerId and SuperModuleId. Success sets the completed status
 * and returns Success. Any exception sets the failed status, is logged in full, shows the error
 * dialog, and returns NotExecuted.
 */
using System;

using Microsoft.Deployment.WindowsInstaller;

using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Libraries.Common;
using Norlebex.Installation.Libraries.Noah;

namespace Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahSuperModule
{
    /// <summary>MSI Action to unregister a supermodule in Noah.</summary>
    /// <remarks>Usage: specify the custom action with the following parameter types
    /// <list type="bullet">
    ///   <item>Source: "Norlebex.Installation.Actions.Noah.dll"</item>
    ///   <item>Target: "Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahSuperModule.UnregisterNoahSuperModuleAction.Execute"</item>
    /// </list></remarks>
    public class UnregisterNoahSuperModuleAction : ICustomAction
    {
        [InputParameter("NoahConfigFile", Required = true)]
        public string NoahRegistrationConfig { get; set; }

        /// <summary>
        /// Holds the deserialized config after Execute has run. Here SuperModuleId is read from it,
        /// not ModuleId.
        /// </summary>
        public NoahRegistrationParameters InputParameters { get; private set; }

        public ActionResult Execute(IActionContext context)
        {
            // The starting status is set before the try, so it is shown even if reading the config
            // fails at once.
            context.Status(LocalizationIds.StatusUnregisterSuperModule);
            try
            {
                InputParameters = NoahAccessFactory.Deserialize(NoahRegistrationConfig);

                var noahRegistrationAdapter = NoahAccessFactory.CreateNoahRegistrationAdapter();

                // Both ids come from the same config file, so a wrong file sends the wrong pair to
                // the adapter without any check here.
                noahRegistrationAdapter.UnregisterSuperModule(InputParameters.ManufacturerId, InputParameters.SuperModuleId);

                context.InfoFormat("Noah supermodule unregistered successfully.");
                context.Status(LocalizationIds.StatusUnregisterSuperModuleCompleted);

                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                context.ErrorFormat("Failed to unregister Noah supermodule: {0}", ex);
                context.Status(LocalizationIds.StatusUnregisterSuperModuleFailed);

                // The dialog text is written to the log before the dialog appears, so the log
                // records what the user saw.
                context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageUnregisterSuperModuleFailed);
                context.ShowMessage(LocalizationIds.MessageUnregisterSuperModuleFailed, MessageIconType.Error);
                return ActionResult.NotExecuted;
            }
        }
    }
}
