/*
 * Holds the ids and default English texts for the status line and the error dialog of the
 * executable launch action.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Application.LaunchExecutable
{
   public class LocalizationIds
    {
       /// <summary>
       /// Status set each time a launch starts, before the file check.
       /// </summary>
       public static readonly LocalizationId StatusStartLaunchExecutableAction = new LocalizationId(
           "StartLaunchExecutableAction.StatusStartLaunchExecutableAction",
           "Launching executable...");

       public static readonly LocalizationId StatusLaunchExecutableActionFailed = new LocalizationId(
           "StartLaunchExecutableAction.StatusLaunchExecutableActionFailed",
           "Executable failed to launch");

       /// <summary>
       /// Dialog text shown together with the failure status. Its {0} placeholder sits where the
       /// action passes the manufacturer.
       /// </summary>
       public static readonly LocalizationId MessageLaunchExecutableActionFailed = new LocalizationId(
           "StartLaunchExecutableAction.MessageLaunchExecutableActionFailed",
           "Executable could not be launched.\nWe are sorry but the installation has to be canceled.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
    }
}
