/*
 * Tests whether a single running mode is allowed by a set of supported modes.
 */
using System;

namespace Norlebex.Installation.Actions.Common
{
    public static class RunningModeExtensions
    {
        public static bool Matches(this RunningMode mode, RunningModes modes)
        {
            switch (modes)
            {
                case RunningModes.Immediate:
                    return mode == RunningMode.Immediate;
                case RunningModes.Deferred:
                    return mode == RunningMode.Deferred;
                case RunningModes.Both:
                    return true;
                // Only the three named values are handled; zero or any other value throws rather
                // than matching nothing.
                default:
                    throw new ArgumentOutOfRangeException("modes");
            }
        }
    }
}
