/*
 * Defines the localized texts ModifyRegistryAction shows: a start status, a failure status and an
 * error dialog message, each pairing a dotted key with its message text.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Registry.ModifyRegistry
{
    public class LocalizationIds
    {
        /// <summary>
        /// Shown by HandleException as an error dialog after a caught exception; the action still
        /// returns Failure.
        /// </summary>
        public static readonly LocalizationId MessageModifyRegistryFailed =
            new LocalizationId("ModifyRegistry.MessageModifyRegistryFailed",
                               "The ARP info was not updated successfully.\nThe installation continues.");

        /// <summary>
        /// Used both when inputs fail validation or Mode is unknown and when an exception is
        /// caught.
        /// </summary>
        public static readonly LocalizationId StatusModifyRegistryFailed =
            new LocalizationId("ModifyRegistry.StatusModifyRegistryFailed", "Updating the registry failed");

        public static readonly LocalizationId StatusStartModifyRegistry =
            new LocalizationId("ModifyRegistry.StatusStartModifyRegistry",
                               "Updating the registry...");
    }
}
