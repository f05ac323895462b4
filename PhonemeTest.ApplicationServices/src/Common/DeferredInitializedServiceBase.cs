/*
 * Base for services that finish initializing after construction. A derived class calls
 * MarkAsInitialized once it is ready, which sets the shared info flag, raises Initialized and then
 * calls the OnInitialized hook. EnsureInitialized lets its operations refuse to run before that
 * point.
 */
using System;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.ApplicationServices.Common
{
    public abstract class DeferredInitializedServiceBase : IDisposable, IDeferredInitializedService, IInitializable
    {
        private EventHandler _initialized;
        private readonly DeferredInitializationInfo _deferredInitializationInfo=new DeferredInitializationInfo();
        public abstract void Dispose();

        public event EventHandler Initialized
        {
            add { _initialized += value; }
            remove { _initialized -= value; }
        }

        public bool IsInitialized => _deferredInitializationInfo.IsInitialized;

        public IDeferredInitializationInfo DeferredInitializationInfo => _deferredInitializationInfo;

        /// <summary>
        /// The info throws on a second call before any handler runs, so Initialized fires only once
        /// through this path.
        /// </summary>
        protected void MarkAsInitialized()
        {
            _deferredInitializationInfo.MarkInitialized();
            Notify();
        }

        protected void ChangeAndNotify()
        {
            _deferredInitializationInfo.ChangeAndNotify();
            Notify();
        }

        private void Notify()
        {
            _initialized.Notify(this, EventArgs.Empty);
            OnInitialized();
        }

        /// <summary>
        /// Call at the start of operations that need initialization; it throws
        /// InvalidOperationException until the flag is set.
        /// </summary>
        protected void EnsureInitialized()
        {
            if(!_deferredInitializationInfo.IsInitialized)
                throw new InvalidOperationException($"Forbidden as long as service is not initialized");
        }

        protected virtual void OnInitialized()
        {
        }
    }
}
