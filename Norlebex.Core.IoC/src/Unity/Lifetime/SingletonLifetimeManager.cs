using System;
using System.Diagnostics.CodeAnalysis;

namespace Norlebex.Core.IoC.Unity.Lifetime
{
    /// <summary>
    /// Manages instances by keeping a static reference to the instance it returns. Thus
    /// each time <see cref="IUnityContainer.Resolve{T}()"/> is called (or a similar ESO function)
    /// the same instance is returned. 
    /// This lifetime manager can implement IDisposable, thus properly cleaning up the 
    /// service instance should it be disposable.
    /// </summary>
    public class SingletonLifetimeManager : SafeSynchronizedLifetimeManager, IDisposable
    {
        /// <summary>
        /// One instance is held per manager, so each registration keeps its own singleton.
        /// </summary>
        private object _value;

        /// <summary>
        /// Retrieve the value using thread-safe logic.
        /// </summary>
        /// <returns>Object that was previously persisted.</returns>
        protected override object SynchronizedGetValue()
        {
            return _value;
        }

        /// <summary>
        /// Persist the value using thread-safe logic.
        /// </summary>
        /// <param name="newValue">New value to be persisted.</param>
        protected override void SynchronizedSetValue(object newValue)
        {
            _value = newValue;
        }

        /// <summary>
        /// Remove value from the lifetime manager and dispose it if it is disposable.
        /// </summary>
        public override void RemoveValue()
        {
            // Removing the value disposes it, so a later GetValue returns null and a new instance
            // is built.
            Dispose();
        }

        /// <summary>
        /// Implementation of the <see cref="IDisposable.Dispose"/> method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Implementation of the dispose pattern. If <paramref name="disposing"/> is 
        /// <see langword="true"/> then call dispose on the persisted value (if it 
        /// is <see cref="IDisposable"/>).
        /// </summary>
        /// <param name="disposing"><see langword="true"/> if being called by <see cref="Dispose()"/>,
        /// <see langword="false"/> if being called by the finalizer.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "disposing")]
        protected virtual void Dispose(bool disposing)
        {
            // Only a disposable value is disposed; the reference is cleared in either case, so a
            // second Dispose call does nothing.
            if (disposing && _value != null)
            {
                if (_value is IDisposable d) d.Dispose();
                _value = null;
            }
        }
    }
}
