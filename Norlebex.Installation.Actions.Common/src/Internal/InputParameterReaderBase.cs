/*
 * Fills each public property tagged as an input parameter, leaving the source of raw values to
 * subclasses through TryGetParameter. Lookup tries the primary name, then the alternative name,
 * then the default, and finally accepts null for optional parameters. Only a required parameter
 * with none of these fails, and the first such failure stops reading the rest.
 */
using System.Reflection;
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal abstract class InputParameterReaderBase : IInputParameterReader
    {
        protected abstract bool TryGetParameter(ISession session, string key, out string value);

        public bool ReadParameters<TAction>(TAction action, ISession session)
        {
            System.Type actionType = typeof(TAction);
            // Properties are visited in reflection order, so tagged properties after the first
            // failing one keep whatever values they had.
            foreach (PropertyInfo property in actionType.GetProperties())
            {
                var attribute = (InputParameterAttribute)System.Attribute.GetCustomAttribute(property, typeof(InputParameterAttribute));
                if (attribute != null && !ReadParameter(action, session, attribute, property))
                {
                    return false;
                }
            }
            return true;
        }

        private bool ReadParameter<TAction>(TAction action, ISession session, InputParameterAttribute attribute, PropertyInfo property)
        {
            string value;
            if (!TryGetValue(session, attribute, out value))
            {
                return false;
            }
            // The value is assigned as a string, so tagged properties must accept a string; an
            // optional parameter that is missing sets its property to null.
            property.SetValue(action, value, null);
            return true;
        }

        private bool TryGetValue(ISession session, InputParameterAttribute attribute, out string value)
        {
            if (TryGetParameter(session, attribute.Name, out value))
            {
                return true;
            }
            if (attribute.HasAlternativeName() && TryGetParameter(session, attribute.AlternativeName, out value))
            {
                return true;
            }
            // Only null is tested, so an empty-string default still counts as a default and is
            // used.
            if (attribute.Default != null)
            {
                value = attribute.Default;
                session.InfoFormat("Input parameter {0} not in session => use default value: {1}", attribute.Name, value);
                return true;
            }
            if (!attribute.Required)
            {
                session.InfoFormat("Optional input parameter {0} not in session => use null", attribute.Name);
                return true;
            }
            session.ErrorFormat("Required input parameter {0} not in session", attribute.Name);
            return false;
        }
    }
}
