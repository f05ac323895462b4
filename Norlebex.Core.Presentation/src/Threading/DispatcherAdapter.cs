/*
 * Wraps a WPF Dispatcher behind IDispatcher. Every member except PushFrame forwards directly to
 * the wrapped instance.
 */
using System;
using System.Windows.Threading;

namespace Norlebex.Core.Presentation.Threading
{
    public sealed class DispatcherAdapter : IDispatcher
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherAdapter(Dispatcher dispatcher)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
        }

        public void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args)
        {
            _dispatcher.BeginInvoke(method, priority, args);
        }

        public object Invoke(Delegate method, DispatcherPriority priority, params object[] args)
        {
            return _dispatcher.Invoke(method, priority, args);
        }
        
        /// <summary>
        /// Blocks until the method has run or the timeout has elapsed, whichever comes first.
        /// </summary>
        public object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args)
        {
            return _dispatcher.Invoke(method, timeout, priority, args);
        }

        public void PushFrame(DispatcherFrame dispatcherFrame)
        {
            Guard.ArgumentNotNull(dispatcherFrame, "dispatcherFrame");

            // Dispatcher.PushFrame is static. It runs a nested message loop on the current
            // thread's dispatcher, which may not be the wrapped one, until the frame's Continue
            // becomes false.
            Dispatcher.PushFrame(dispatcherFrame);
        }

        public bool CheckAccess()
        {
            return _dispatcher.CheckAccess();
        }
    }
}
