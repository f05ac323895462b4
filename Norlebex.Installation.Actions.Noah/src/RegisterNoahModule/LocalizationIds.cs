/*
 * Localized texts for registering a normal module: status lines for the start, completion and
 * failure of the step, and a warning dialog text. In the dialog, {0} receives the OrgProductName
 * input and {1} the Manufacturer input, as passed by SetStatusAndShowMessage in the registration
 * action. The message tells the user that the installation continues, which matches the action
 * returning Success.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahModule
{
    public static class LocalizationIds
    {
        public static readonly LocalizationId MessageRegistrationFailed = new LocalizationId("RegisterNoahModule.MessageRegistrationFailed", "The Noah module registration seems to have failed.\nIf the {0} does not run under Noah, please uninstall it, reboot your PC and retry the installation.\nNote: The standalone installation should not be affected by this problem.\nIn case the problem persists, please contact your\nlocal {1} support person.\n\nThe installation continues.");
        public static readonly LocalizationId StatusRegisterNormalModule = new LocalizationId("RegisterNoahModule.StatusRegisterNormalModule", "NOAH Registration -> Module...");
        public static readonly LocalizationId StatusRegisterNormalModuleCompleted = new LocalizationId("RegisterNoahModule.StatusRegisterNormalModuleCompleted", "NOAH Registration -> Module completed");
        public static readonly LocalizationId StatusRegisterNormalModuleFailed = new LocalizationId("RegisterNoahModule.StatusRegisterNormalModuleFailed", "NOAH Registration -> Module failed");
    }
}
