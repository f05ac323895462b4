using System;

namespace Norlebex.Core.IoC.Unity
{
    /// <summary>
    /// Describes metadata that is attached to a singleton registration.
    /// </summary>
    public sealed class SingletonRegistration
    {
        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="type">Base type of the registered object.</param>
        /// <param name="instanceName">Instance name of this regstration.</param>
        internal SingletonRegistration(Type type, string instanceName)
        {
            // No values are checked, so either argument may be null.
            Type = type;
            InstanceName = instanceName;
        }

        /// <summary>
        /// Gets the base type of the registered object.
        /// </summary>
        public Type Type { get; private set; }

        /// <summary>
        /// Gets the instance name registered for this type.
        /// </summary>
        public string InstanceName { get; private set; }
    }
}
