/*
 * Declares on an action class which running modes it supports. The executor reads it once per
 * action type and treats its absence as both modes.
 */
using System;

namespace Norlebex.Installation.Actions.Common
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SupportedCustomActionModesAttribute : Attribute
    {
        private readonly RunningModes _runningModes;

        public SupportedCustomActionModesAttribute(RunningModes runningModes)
        {
            _runningModes = runningModes;
        }

        public RunningModes RunningModes
        {
            get { return _runningModes; }
        }
    }
}
