using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Unity;

namespace Norlebex.Core.IoC.Unity.Lifetime
{
    /// <summary>
    /// Lefttime manager for singletons allowing provision of a callback that is invoked when the
    /// <b>first</b> object is being created and a new singleton instance will thus be registered.
    /// </summary>
    /// <typeparam name="TObject">Type of the object being created and passed to the callback.</typeparam>
    /// <remarks>
    /// Note that technically the only supported way of injecting this functionality is to pass
    /// the callback with a constructor injection call during registration. Thus this instance is also not 
    /// injected it's created for you by the Unity Framework(usually thus done via an external 
    /// container adapter).
    /// This constructor however will be public so that when wrapping unity one can inject 
    /// the policies.
    /// </remarks>
    public class ExtendedSingletonLifetimeManager<TObject> : SingletonLifetimeManager
    {
        private readonly Action<TObject> _objectCreatedCallback;

        /// <summary>
        /// Creates new instance of this class with passed object creation callback.
        /// </summary>
        /// <param name="objectCreatedCallback">Callback to execute when a new instance is created and registered.</param>
        public ExtendedSingletonLifetimeManager(Action<TObject> objectCreatedCallback)
        {
            // The argument name passed is the field name, so the exception reports
            // "_objectCreatedCallback".
            objectCreatedCallback.ArgumentNotNull(nameof(_objectCreatedCallback));

            _objectCreatedCallback = objectCreatedCallback;
        }
        /// <summary>
        /// The base method stores the value and releases the lock before the callback runs, so the
        /// callback runs outside the lock.
        /// </summary>
        public override void SetValue(object newValue)
        {
            base.SetValue(newValue);
            // Runs on every SetValue call. The cast throws InvalidCastException if the built
            // object is not a TObject.
            _objectCreatedCallback((TObject)newValue);
        }
    }
}
