/*
 * Defines the localized status and dialog texts that ReadFromRegistryAction shows at start, at
 * end, on invalid input and on a caught exception.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Registry.ReadFromRegistry
{
    public class LocalizationIds
    {
        public static readonly LocalizationId StatusStartReadingRegistry =
            new LocalizationId("ReadFromRegistry.StatusStartReadingRegistry", "Starting reading from the registry");

        /// <summary>
        /// Shown from the finally block, so it appears after success, invalid input and failure
        /// alike.
        /// </summary>
        public static readonly LocalizationId StatusEndReadingRegistry =
            new LocalizationId("ReadFromRegistry.StatusEndReadingRegistry", "Ending reading from the registry");

        /// <summary>
        /// Shown when FullRegistryPath or KeyName is null or empty.
        /// </summary>
        public static readonly LocalizationId StatusValuesAreNotValid =
            new LocalizationId("ReadFromRegistry.StatusValuesAreNotValid",
                               "The given Values in the Action are not valid");

        public static readonly LocalizationId StatusReadingRegistryFailed =
            new LocalizationId("ReadFromRegistry.StatusReadingRegistryFailed", "Reading from registry failed");

        /// <summary>
        /// Displayed as an error dialog only when reading throws.
        /// </summary>
        public static readonly LocalizationId MessageReadingRegistryFailed =
            new LocalizationId("ReadFromRegistry.MessageReadingRegistryFailed",
                               "Could not read the value from the registry.\nThe installation continues.");
    }
}
