/*
 * Copies every public property tagged as an output parameter into the session property named by
 * its attribute. Null values are skipped with a warning, which leaves the existing session value
 * unchanged.
 */
using System;
using System.Reflection;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal class ImmediateOutputParameterWriter : IOutputParameterWriter
    {
        public void WriteParameters<TAction>(TAction action, ISession session)
        {
            Type actionType = typeof(TAction);
            foreach (PropertyInfo property in actionType.GetProperties())
            {
                var attribute = (OutputParameterAttribute)Attribute.GetCustomAttribute(property, typeof(OutputParameterAttribute));
                if (attribute != null)
                {
                    // The cast expects output properties to be strings; any other type throws
                    // InvalidCastException here, and the executor logs that as a write failure.
                    var value = (string)property.GetValue(action, null);
                    if (value != null)
                    {
                        session.SetSessionData(attribute.Name, value);
                    }
                    else
                    {
                        session.WarnFormat("Output parameter {0} not added to session since its value is null", attribute.Name);
                    }
                }
            }
        }
    }
}
