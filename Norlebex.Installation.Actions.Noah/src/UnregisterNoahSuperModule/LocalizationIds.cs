/*
 * Holds the localized texts for unregistering a Noah supermodule. The keys are prefixed with
 * "UnregisterNoahSuperModule.". The ids give status texts for start, success and failure, plus one
 * error dialog text.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahSuperModule
{
    /// <summary>Noah uninstall module Localization Ids</summary>
    public static class LocalizationIds
    {
        public static readonly LocalizationId StatusUnregisterSuperModule = new LocalizationId("UnregisterNoahSuperModule.StatusUnregisterSuperModule", "NOAH Unregistration -> Supermodule...");
        public static readonly LocalizationId StatusUnregisterSuperModuleCompleted = new LocalizationId("UnregisterNoahSuperModule.StatusUnregisterSuperModuleCompleted", "NOAH Unregistration -> Supermodule completed");
        public static readonly LocalizationId StatusUnregisterSuperModuleFailed = new LocalizationId("UnregisterNoahSuperModule.StatusUnregisterSuperModuleFailed", "NOAH Unregistration -> Supermodule failed");
        /// <summary>
        /// This text has no placeholders. The "\n" puts the note that uninstallation continues on
        /// its own line.
        /// </summary>
        public static readonly LocalizationId MessageUnregisterSuperModuleFailed = new LocalizationId("UnregisterNoahSuperModule.MessageUnregisterSuperModuleFailed", "The Noah supermodule unregistration seems to have failed.\nThe uninstallation continues.");
    }
}
