/*
 * Localized texts for the module-ID action: a status line shown while the IDs are assigned, and an
 * error message whose {0} placeholder the action fills with the Manufacturer input.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Noah.NoahActions.CalculateNoahModuleId
{
    public static class LocalizationIds
    {
        public static readonly LocalizationId MessageSetModuleIdsFailed = new LocalizationId("SetNoahModuleIds.MessageSetModuleIdsFailed", "The Noah module IDs could not be set.\nWe are sorry but the installation has to be canceled.\nPlease reboot your PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
        public static readonly LocalizationId StatusCalculatingNoahModuleId = new LocalizationId("SetNoahModuleIds.StatusCalculatingNoahModuleId", "Assigning Noah module IDs...");
    }
}
