// Stand-in for the lifetime managers of Microsoft.Practices.Unity 2.x (not served): the base class
// that Norlebex.Core.IoC derives its singleton managers from, and the three it uses.
using System;
using Microsoft.Practices.ObjectBuilder2;

namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// Keeps the value of one registration; GetValue returns null while there is none.
    /// </summary>
    public abstract class LifetimeManager : ILifetimePolicy
    {
        public abstract object GetValue();

        public abstract void SetValue(object newValue);

        public abstract void RemoveValue();
    }

    /// <summary>
    /// One instance for the container; disposing the container disposes it.
    /// </summary>
    public class ContainerControlledLifetimeManager : LifetimeManager, IDisposable
    {
        private object _value;

        public override object GetValue() => _value;

        public override void SetValue(object newValue) => _value = newValue;

        public override void RemoveValue() => Dispose();

        public void Dispose()
        {
            (_value as IDisposable)?.Dispose();
            _value = null;
        }
    }

    /// <summary>
    /// Holds an instance that the container hands out but does not own: it is never disposed here.
    /// </summary>
    public class ExternallyControlledLifetimeManager : LifetimeManager
    {
        private object _value;

        public override object GetValue() => _value;

        public override void SetValue(object newValue) => _value = newValue;

        public override void RemoveValue() => _value = null;
    }

    /// <summary>
    /// One instance within a single resolve: LifetimeStrategy gives each resolve its own copy.
    /// </summary>
    public class PerResolveLifetimeManager : LifetimeManager
    {
        private object _value;

        public override object GetValue() => _value;

        public override void SetValue(object newValue) => _value = newValue;

        public override void RemoveValue()
        {
        }
    }
}
