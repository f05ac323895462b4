/*
 * Marks an action property to be filled from the session by name before the action runs, with an
 * optional second name, a default value and a required flag.
 */
using System;

namespace Norlebex.Installation.Actions.Common
{
    [AttributeUsage(AttributeTargets.Property)]
    public class InputParameterAttribute : Attribute
    {
        private readonly string _name;
        private string _default;
        private bool _required;
        private string _alternativeName;

        public InputParameterAttribute(string name)
        {
            _name = name;
            // New parameters are required with no default and no alternative name, so a missing
            // value fails the action unless Default is set or Required is turned off.
            _required = true;
            _default = null;
            _alternativeName = null;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Default
        {
            get { return _default; }
            set { _default = value; }
        }

        public bool Required
        {
            get { return _required; }
            set { _required = value; }
        }

        public string AlternativeName
        {
            get { return _alternativeName; }
            set { _alternativeName = value; }
        }

        public bool HasAlternativeName()
        {
            return !string.IsNullOrEmpty(AlternativeName);
        }
    }
}
