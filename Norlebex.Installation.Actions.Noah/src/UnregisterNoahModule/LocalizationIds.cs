/*
 * Localized texts for unregistering a normal module: status lines for the start, completion and
 * failure of the step, and a failure message telling the user that the uninstallation continues.
 * None of these texts contains a placeholder, so no arguments are needed to fill them.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahModule
{
    public static class LocalizationIds
    {
        public static readonly LocalizationId StatusUnregisterNormalModule = new LocalizationId("UnregisterNoahModule.StatusUnregisterNormalModule", "NOAH Unregistration -> Module...");
        public static readonly LocalizationId StatusUnregisterNormalModuleCompleted = new LocalizationId("UnregisterNoahModule.StatusUnregisterNormalModuleCompleted", "NOAH Unregistration -> Module completed");
        public static readonly LocalizationId StatusUnregisterNormalModuleFailed = new LocalizationId("UnregisterNoahModule.StatusUnregisterNormalModuleFailed", "NOAH Unregistration -> Module failed");

        public static readonly LocalizationId MessageUnregisterNormalModuleFailed = new LocalizationId("UnregisterNoahModule.MessageUnregisterNormalModuleFailed", "The Noah module unregistration seems to have failed (step: module).\nThe uninstallation continues.");
    }
}
