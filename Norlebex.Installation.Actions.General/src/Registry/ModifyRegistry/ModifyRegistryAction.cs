/*
 * Writes or removes one named value under a key in the LocalMachine hive, chosen by the Mode
 * input. Execute shows a start status, runs ValuesAreValid, then hands off to SaveIntoRegistry,
 * which goes through RegistryModifier, or to DeleteFromRegistry, which uses Microsoft.Win32
 * directly. Checks in ValuesAreValid apply only when Validate reads as true. Failed checks or any
 * other Mode end in Failure with a status. Exceptions go to HandleException, which adds an error
 * dialog, and the end log line is written from finally on every path.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;
using Norlebex.Installation.Libraries.Common.Internal;

namespace Norlebex.Installation.Actions.General.Registry.ModifyRegistry
{
    public class ModifyRegistryAction : ICustomAction
    {
        [InputParameter("FullRegistryPath", Required = true)]
        public string FullRegistryPath { get; set; }

        [InputParameter("KeyName", Required = true)]
        public string KeyName { get; set; }

        [InputParameter("ValueToSaveOrDelete", Required = true)]
        public string ValueToSaveOrDelete { get; set; }

        /// <summary>
        /// A list of supported values for the given registry entry as string
        /// e.g. EnableTailoring;DisableTailoring
        /// </summary>
        [InputParameter("SupportedValues", Required = false)]
        public string SupportedValues { get; set; }

        /// <summary>
        /// A flag to validate the given values.
        /// If 'true', some internal checks should be performed, like check for valid values or empty strings.
        /// </summary>
        [InputParameter("Validate", Required = false)]
        public string Validate { get; set; }

        [InputParameter("Mode", Required = true)]
        public string Mode { get; set; }


        /// <summary>
        /// Mode is matched with ordinal, case-sensitive string equality, so "save" or "SAVE" is not
        /// dispatched and falls through to the not-valid status below.
        /// </summary>
        public ActionResult Execute(IActionContext context)
        {
            LogAndShowModifyRegistryBeginStatus(context);
            try
            {
                // When Validate is not true this is always true, leaving the two Mode comparisons
                // below as the only guard on the input.
                if (ValuesAreValid(context))
                {
                    if (Mode == "Save")
                    {
                        return SaveIntoRegistry(context);
                    }

                    if (Mode == "Delete")
                    {
                        return DeleteFromRegistry(context);
                    }
                }

                // Reached both when validation fails and when validation passes but Mode is
                // neither "Save" nor "Delete".
                LogAndShowValuesAreNotValidStatus(context, Mode);
                return ActionResult.Failure;
            }
            catch (Exception ex)
            {
                return HandleException(context, ex);
            }
            finally
            {
                LogAndShowModifyRegistryEndStatus(context);
            }
        }

        /// <summary>
        /// ValueToSaveOrDelete is only logged here and plays no part in the deletion. The method
        /// returns Success whether or not a value was actually removed.
        /// </summary>
        private ActionResult DeleteFromRegistry(IActionContext context)
        {
            LogDeletingValues(context);
            // Removes the value KeyName from the LocalMachine key that "Save" writes to; a missing
            // key or value leaves nothing to delete.
            using (RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(FullRegistryPath, true))
            {
                if (registryKey != null)
                {
                    // Passing false tells DeleteValue not to throw when the named value does not
                    // exist.
                    registryKey.DeleteValue(KeyName, false);
                }
            }
            return ActionResult.Success;
        }

        private void LogDeletingValues(IActionContext context)
        {
            context.InfoFormat("Values to delete are '{0}', '{1}', '{2}'", FullRegistryPath, KeyName,
                               ValueToSaveOrDelete);
        }

        /// <summary>
        /// Exceptions raised by SaveToRegistry are not caught here and reach the catch block in
        /// Execute.
        /// </summary>
        private ActionResult SaveIntoRegistry(IActionContext context)
        {
            LogSavingValues(context);
            IRegistryModifier registryModifier = new RegistryModifier();
            registryModifier.SaveToRegistry(FullRegistryPath, Microsoft.Win32.Registry.LocalMachine, KeyName,
                                            ValueToSaveOrDelete);
            return ActionResult.Success;
        }

        /// <summary>
        /// The inner try makes sure that an exception thrown while logging or showing the dialog
        /// still yields Failure instead of escaping Execute.
        /// </summary>
        private static ActionResult HandleException(IActionContext context, Exception exception)
        {
            try
            {
                LogAndShowModifyRegistryFailedStatus(context, exception);
                context.ShowMessage(LocalizationIds.MessageModifyRegistryFailed, MessageIconType.Error);
                return ActionResult.Failure;
            }
            catch
            {
                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: Mode, FullRegistryPath, KeyName, ValueToSaveOrDelete. The
        /// first failure logs a warning naming the value and stops.
        /// </summary>
        private bool ValuesAreValid(IActionContext context)
        {
            // Convert.ToBoolean returns false for a null Validate, so a missing property skips
            // validation. It accepts "true" or "false" in any letter case and throws
            // FormatException for other text such as "1" or "yes", which Execute catches and
            // passes to HandleException.
            if (!Convert.ToBoolean(Validate, CultureInfo.InvariantCulture))
            {
                return true;
            }

            // This repeats the dispatch rule in Execute, but it adds a warning that names the
            // rejected mode.
            if (string.IsNullOrEmpty(Mode) || (Mode != "Save" && Mode != "Delete"))
            {
                context.WarnFormat("Check Mode '{0}'", Mode);
                return false;
            }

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

            // A value is required even in Delete mode, although DeleteFromRegistry does not use
            // it.
            if (string.IsNullOrEmpty(ValueToSaveOrDelete))
            {
                context.WarnFormat("Check ValueToSaveOrDelete '{0}'", ValueToSaveOrDelete);
                return false;
            }

            return true;
        }

        private void LogAndShowValuesAreNotValidStatus(IActionContext context, string mode)
        {
            context.Status(LocalizationIds.StatusModifyRegistryFailed);
            context.InfoFormat(
                "ReadFromRegistryAction takes [Save] or [Delete] as valid arguments. The requested mode [{0}] is not supported.",
                mode);
        }

        private static void LogAndShowModifyRegistryFailedStatus(IActionContext context, Exception exception)
        {
            context.Status(LocalizationIds.StatusModifyRegistryFailed);
            context.ErrorFormat("Modifiying registry failed with exception: " + exception);
        }

        private static void LogAndShowModifyRegistryEndStatus(IActionContext context)
        {
            context.InfoFormat("End ModifyRegistryAction");
        }

        private void LogSavingValues(IActionContext context)
        {
            context.InfoFormat("Values to save are '{0}', '{1}', '{2}'", FullRegistryPath, KeyName, ValueToSaveOrDelete);
        }

        /// <summary>
        /// Runs before the try block in Execute, so the start status is shown even when validation
        /// or the registry call fails.
        /// </summary>
        private static void LogAndShowModifyRegistryBeginStatus(IActionContext context)
        {
            context.InfoFormat("Start ModifyRegistryAction");
            context.Status(LocalizationIds.StatusStartModifyRegistry);
        }
    }
}
