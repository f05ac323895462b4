namespace Norlebex.Core.Logging
{
    using System;

    /// <summary>
    /// Defines the provided argument as used for the nomenclature of a log service
    /// as it appears in a log message, if it differs from the default name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    public sealed class LogServiceNameAttribute : Attribute
    {
        public LogServiceNameAttribute() : this(null)
        {}

        public LogServiceNameAttribute(string explicitName)
        {
            this.ExplicitName = explicitName;
        }

        public string ExplicitName { get; private set; }
    }
}
