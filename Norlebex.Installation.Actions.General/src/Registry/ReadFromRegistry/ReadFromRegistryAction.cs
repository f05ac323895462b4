/*
 * Reads one named value from a key in the LocalMachine hive through RegistryModifier and publishes
 * it as the OutputValue output. Execute shows a start status and then requires a non-empty
 * FullRegistryPath and KeyName. On success it reads the value, logs it and returns Success. Empty
 * inputs give Failure with a status, while an exception adds an error dialog and also gives
 * Failure. The end status is shown from finally on every path.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common.Internal;

namespace Norlebex.Installation.Actions.General.Registry.ReadFromRegistry
{
    public class ReadFromRegistryAction : ICustomAction
    {
        [InputParameter("FullRegistryPath", Required = true)]
        public string FullRegistryPath { get; set; }

        [InputParameter("KeyName", Required = true)]
        public string KeyName { get; set; }

        /// <summary>
        /// Assigned only on the success path; invalid input or an exception leaves it unchanged.
        /// </summary>
        [OutputParameter("OutputValue")]
        public string OutputValue { get; set; }


        public ActionResult Execute(IActionContext context)
        {
            LogAndShowReadingFromRegistryStartStatus(context);
            try
            {
                // Unlike ModifyRegistryAction, there is no Validate flag here, so these checks
                // always run.
                if (ValuesAreValid(context))
                {
                    LogValuesToRead(context);
                    IRegistryModifier registryModifier = new RegistryModifier();
                    OutputValue = registryModifier.ReadFromRegistry(FullRegistryPath, Microsoft.Win32.Registry.LocalMachine, KeyName);
                    context.InfoFormat("OutputValue is '{0}'", OutputValue);
                    return ActionResult.Success;
                }

                LogValuesAreNotValid(context);
                return ActionResult.Failure;
            }
            catch (Exception ex)
            {
                LogAndShowReadFromRegistryFailedStatus(context, ex);
                // These calls are not wrapped in their own try, so an exception thrown by them
                // leaves Execute after the finally block has run.
                context.ShowMessage(LocalizationIds.MessageReadingRegistryFailed, MessageIconType.Error);
                return ActionResult.Failure;
            }
            finally
            {
                LogAndShowReadFromRegistryEndStatus(context);
            }
        }

        private void LogValuesAreNotValid(IActionContext context)
        {
            context.Status(LocalizationIds.StatusValuesAreNotValid);
            context.InfoFormat("Values in ReadFromRegistryAction are not valid");
        }

        /// <summary>
        /// Checks FullRegistryPath before KeyName; the first null or empty one logs a warning and
        /// returns false.
        /// </summary>
        private bool ValuesAreValid(IActionContext context)
        {
            if (string.IsNullOrEmpty(FullRegistryPath))
            {
                context.WarnFormat("Check FullRegistryPath '{0}'", FullRegistryPath);
                return false;
            }

            if (string.IsNullOrEmpty(KeyName))
            {
                context.WarnFormat("Check KeyName '{0}'", KeyName);
                return false;
            }
            return true;
        }

        private void LogAndShowReadFromRegistryEndStatus(IActionContext context)
        {
            context.Status(LocalizationIds.StatusEndReadingRegistry);
            context.InfoFormat("End ReadFromRegistryAction");
        }

        private void LogAndShowReadFromRegistryFailedStatus(IActionContext context, Exception exception)
        {
            context.Status(LocalizationIds.StatusReadingRegistryFailed);
            context.ErrorFormat("Reading registry failed with exception: " + exception);
        }

        private void LogValuesToRead(IActionContext context)
        {
            context.InfoFormat("Values to save are '{0}', '{1}'", FullRegistryPath, KeyName);
        }

        private void LogAndShowReadingFromRegistryStartStatus(IActionContext context)
        {
            context.InfoFormat("Starting ReadFromRegistryAction");
            context.Status(LocalizationIds.StatusStartReadingRegistry);
        }
    }
}
