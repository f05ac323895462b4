/*
 * Flag set of supported modes, in which Both is Immediate and Deferred combined.
 */
using System;

namespace Norlebex.Installation.Actions.Common
{
    [Flags]
    public enum RunningModes
    {
        Immediate = 1,
        Deferred = 2,
        Both = 3,
    }
}
