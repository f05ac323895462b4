/*
 * Holds the localized texts for unregistering a Noah normal module. Each LocalizationId pairs a
 * lookup key, prefixed with "UnregisterNoahModule.", with a default English text. Three of them
 * are status texts for start, completion and failure. The fourth is the text of the error dialog.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahModule
{
    /// <summary>Noah uninstall module Localization Ids</summary>
    public static class LocalizationIds
    {
        public static readonly LocalizationId StatusUnregisterNormalModule = new LocalizationId("UnregisterNoahModule.StatusUnregisterNormalModule", "Noah unregistration...");
        public static readonly LocalizationId StatusUnregisterNormalModuleCompleted = new LocalizationId("UnregisterNoahModule.StatusUnregisterNormalModuleCompleted", "Noah unregistration -> completed.");
        public static readonly LocalizationId StatusUnregisterNormalModuleFailed = new LocalizationId("UnregisterNoahModule.StatusUnregisterNormalModuleFailed", "Noah unregistration -> failed.");
        /// <summary>
        /// The "\n" splits the dialog into two lines. The text has no placeholders, so the action
        /// shows it without format arguments.
        /// </summary>
        public static readonly LocalizationId MessageUnregisterNormalModuleFailed = new LocalizationId("UnregisterNoahModule.MessageUnregisterNormalModuleFailed", "Noah module unregistration seems to have failed.\nUninstallation continues.");
    }
}
