/*
 * Localized texts for registering the supermodule: status lines for the start, completion and
 * failure of the step, and a warning dialog text. The supermodule action passes OrgProductName for
 * {0} and Manufacturer for {1}. The message ends by telling the user that the installation
 * continues, which matches the action's Success result.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahSuperModule
{
    public static class LocalizationIds
    {
        public static readonly LocalizationId MessageRegistrationFailed = new LocalizationId("RegisterNoahSuperModule.MessageRegistrationFailed", "The Noah supermodule registration seems to have failed.\nIf the {0} does not run under Noah, please uninstall it, reboot your PC and retry the installation.\nNote: The standalone installation should not be affected by this problem.\nIn case the problem persists, please contact your\nlocal {1} support person.\n\nThe installation continues.");
        public static readonly LocalizationId StatusRegisterSuperModule = new LocalizationId("RegisterNoahSuperModule.StatusRegisterSuperModule", "NOAH Registration -> Supermodule");
        public static readonly LocalizationId StatusRegisterSuperModuleCompleted = new LocalizationId("RegisterNoahSuperModule.StatusRegisterSuperModuleCompleted", "NOAH Registration -> Supermodule completed");
        public static readonly LocalizationId StatusRegisterSuperModuleFailed = new LocalizationId("RegisterNoahSuperModule.StatusRegisterSuperModuleFailed", "NOAH Registration -> Supermodule failed");
    }
}
