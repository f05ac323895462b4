/*
 * Contract that ActionTableBase runs, plus flags for the installer execution modes an action
 * allows; Both is 3, the union of both bits.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;

namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    public interface ICustomAction
    {
        ActionResult Execute();
    }

    [Flags]
    public enum RunningModes
    {
        Immediate = 1,
        Deferred = 2,
        Both = Immediate | Deferred
    }
}
