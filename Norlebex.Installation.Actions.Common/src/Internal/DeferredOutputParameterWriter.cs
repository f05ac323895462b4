using System;
using System.Reflection;

namespace Norlebex.Installation.Actions.Common.Internal
{
    /// <summary>
    /// Output parameters cannot be passed back from deferred mode, so any non-null output is logged
    /// as an error. The action's result is left unchanged.
    /// </summary>
    internal class DeferredOutputParameterWriter : IOutputParameterWriter
    {
        public void WriteParameters<TAction>(TAction action, ISession session)
        {
            // To be able to write output parameters, the invoking command
            // needs to write these parameters into the CustomActionData
            // which is not done by the WiX Burn bootstrapper and also
            // we assume not possible by Microsoft's installer.

            Type actionType = typeof(TAction);
            foreach (PropertyInfo property in actionType.GetProperties())
            {
                var attribute = (OutputParameterAttribute)Attribute.GetCustomAttribute(property, typeof(OutputParameterAttribute));
                if (attribute != null)
                {
                    var value = (string)property.GetValue(action, null);
                    if (value != null)
                    {
                        session.ErrorFormat("It is not possible to set parameter {0} to {1} in deferred mode in action {2}", attribute.Name, value, typeof(TAction).Name);
                    }
                }
            }
        }
    }
}
