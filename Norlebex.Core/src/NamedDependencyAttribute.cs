namespace Norlebex.Core
{
    using System;

    /// <summary>
    /// Declares the required service of a component in terms of what unique name this service has to have.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    public sealed class NamedDependencyAttribute : Attribute
    {
        public NamedDependencyAttribute(string instanceName)
        {
            Guard.ArgumentNotNullOrEmpty(instanceName, "instanceName");
            InstanceName = instanceName;
        }

        public string InstanceName { get; private set; }
    }
}
