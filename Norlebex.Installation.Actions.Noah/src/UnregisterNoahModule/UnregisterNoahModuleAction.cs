/*
 * Unregisters a Noah normal module as an MSI custom action. Execute reads the config path from the
 * NoahConfigFile input parameter and deserializes it with NoahAccessFactory into
 * NoahRegistrationParameters. It then hands ManufacturerId and ModuleId to the registration
 * adapter that the same factory creates. Any exception on that path is logged and shown in an
 * error dialog, and Execute returns ActionResult.NotExecuted instead of Failure.
 */
using System;

using Microsoft.Deployment.WindowsInstaller;

using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Libraries.Common;
using Norlebex.Installation.Libraries.Noah;

namespace Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahModule
{
    /// <summary>MSI Action to unregister a normal module in Noah.</summary>
    /// <remarks>Usage: specify the custom action with the following parameter types
    /// <list type="bullet">
    ///   <item>Source: "Norlebex.Installation.Actions.Noah.dll"</item>
    ///   <item>Target: "Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahModule.UnregisterNoahModuleAction.Execute"</item>
    /// </list></remarks>
    public class UnregisterNoahModuleAction : ICustomAction
    {
        [InputParameter("NoahConfigFile", Required = true)]
        public string NoahRegistrationConfig { get; set; }

        /// <summary>
        /// Assigned only by Execute. If Deserialize throws, the property keeps its earlier value,
        /// which is null on a fresh instance.
        /// </summary>
        public NoahRegistrationParameters InputParameters { get; private set; }

        public ActionResult Execute(IActionContext context)
        {
            // This call sits outside the try, so an exception from it is not turned into
            // NotExecuted here.
            context.Status(LocalizationIds.StatusUnregisterNormalModule);
            try
            {
                InputParameters = NoahAccessFactory.Deserialize(NoahRegistrationConfig);

                var noahRegistrationAdapter = NoahAccessFactory.CreateNoahRegistrationAdapter();
                
                noahRegistrationAdapter.UnregisterNormalModule(InputParameters.ManufacturerId, InputParameters.ModuleId);

                context.InfoFormat("Noah module unregistration completed successfully!");
                context.Status(LocalizationIds.StatusUnregisterNormalModuleCompleted);

                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                // The exception itself is the {0} argument, so the log gets its full text rather
                // than only the message.
                context.ErrorFormat("Failed to unregister Noah module: {0}", ex);
                context.Status(LocalizationIds.StatusUnregisterNormalModuleFailed);

                context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageUnregisterNormalModuleFailed);
                context.ShowMessage(LocalizationIds.MessageUnregisterNormalModuleFailed, MessageIconType.Error);
                // Every failure ends here, whether deserialization, adapter creation or
                // unregistration threw.
                return ActionResult.NotExecuted;
            }
        }
    }
}
