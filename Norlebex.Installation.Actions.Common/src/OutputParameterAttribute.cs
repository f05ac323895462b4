/*
 * Marks a string property whose value is written to the session property of this name after the
 * action runs.
 */
using System;

namespace Norlebex.Installation.Actions.Common
{
    [AttributeUsage(AttributeTargets.Property)]
    public class OutputParameterAttribute : Attribute
    {
        private readonly string _name;

        public OutputParameterAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
