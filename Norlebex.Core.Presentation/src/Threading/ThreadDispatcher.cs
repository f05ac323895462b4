using System;
using System.Threading;
using System.Windows.Threading;

namespace Norlebex.Core.Presentation.Threading
{
    /// <summary>
    /// Implements a simple life-time monitored java-like threaded dispatcher to be used like the
    /// following example:
    /// 
    /// _threadDispatcher = new ThreadDispatcher(); // Thread starts
    ///  
    /// _threadDispatcher.Dispatcher.Invoke(DispatcherPriority.Normal,(Action<TransferSession, string>) Uninstall, sender as TransferSession, ev.NewObject);
    /// 
    /// _threadDispatcher.Dispose(); // Thread stops
    /// 
    /// In this example, the thread will run until Dispose is explicitly called.
    /// </summary>
    public sealed class ThreadDispatcher : IDisposable
    {
        private class InvokeResult
        {
            public object Result { get; set; }
            public Exception InvokeException { get; set; }
        }

        private Thread _dispatcherThread;
        private AutoResetEvent _dispatcherSetEvent;

        /// <summary>
        /// Creates a new ThreadDispatcher with the given name. If name is null, the default
        /// name is used.
        /// </summary>
        public ThreadDispatcher(string threadName)
        {
            // The event starts unsignalled so the constructor blocks until the new thread has
            // published its Dispatcher; without the wait, Dispatcher could still be null when the
            // caller uses it.
            _dispatcherSetEvent = new AutoResetEvent(false);

            _dispatcherThread = new Thread(DispatcherThreadMain);
            // WPF objects need a single-threaded apartment, and the apartment state can only be
            // set before the thread starts.
            _dispatcherThread.SetApartmentState(ApartmentState.STA);

            _dispatcherThread.Start();
            // A null or empty name leaves the thread with the runtime's default name.
            if (!string.IsNullOrEmpty(threadName))
            {
                _dispatcherThread.Name = threadName;
            }

            // Returns only after DispatcherThreadMain has set Dispatcher, so the property is never
            // null once construction completes.
            _dispatcherSetEvent.WaitOne();
        }

        /// <summary>
        /// Creates a new ThreadDispatcher with a default name.
        /// </summary>
        public ThreadDispatcher()
            : this(null)
        {
        }

        /// <summary>
        /// Gets the dispatcher associated with the thread created by ThreadDispatcher.
        /// </summary>
        public Dispatcher Dispatcher { get; private set; }

        /// <summary>
        /// Returns -1 after Dispose. Otherwise it returns the thread object's hash code rather than
        /// a managed thread id.
        /// </summary>
        public int ThreadId
        {
            get
            {
                if (_dispatcherThread == null)
                {
                    return -1;
                }
                return _dispatcherThread.GetHashCode();
            }
        }

        /// <summary>
        /// Runs the delegate synchronously on the dispatcher thread. An exception thrown by the
        /// delegate is captured there and rethrown on the calling thread, unwrapped from
        /// TargetInvocationException.
        /// </summary>
        public object InvokeWithRethrow(Delegate theDelegate, params object[] parameters)
        {
            var result = (InvokeResult)Dispatcher.Invoke(
                                new Func<Delegate, object[], InvokeResult>(InvokeAndCatchException),
                                new object[] {theDelegate, parameters});
            if (result.InvokeException != null)
            {
                // Rethrowing with "throw ex" would replace the exception's stack trace with this
                // frame; this reflection call keeps the trace recorded on the dispatcher thread.
                PreserveStackTrace(result.InvokeException);
                throw result.InvokeException;
            }
            return result.Result;
        }

        private static void PreserveStackTrace(Exception exception)
        {
            // Looks up a non-public Exception member by name. If the running framework lacks it,
            // GetMethod returns null and the Invoke on the next line throws.
            var preserveStackTrace =
                typeof(Exception).GetMethod("InternalPreserveStackTrace",
                                            System.Reflection.BindingFlags.Instance |
                                            System.Reflection.BindingFlags.NonPublic);
            preserveStackTrace.Invoke(exception, null);
        }

        private void DispatcherThreadMain()
        {
            Dispatcher = Dispatcher.CurrentDispatcher;
            // Dispatcher must be assigned before the signal, because the waiting constructor reads
            // it right after waking.
            _dispatcherSetEvent.Set();
            // Blocks this thread in the message loop until shutdown is requested in Dispose.
            Dispatcher.Run();
        }

        /// <summary>
        /// Only TargetInvocationException is caught, which is how DynamicInvoke wraps exceptions
        /// thrown by the target. Argument mismatch errors raised by DynamicInvoke itself still
        /// propagate through Dispatcher.Invoke.
        /// </summary>
        private static InvokeResult InvokeAndCatchException(Delegate theDelegate, object[] parameters)
        {
            try
            {
                object returnValue = theDelegate.DynamicInvoke(parameters);
                return new InvokeResult {Result = returnValue};
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                return new InvokeResult {InvokeException = ex.InnerException};
            }
        }

        /// <summary>
        /// Idempotent: both fields are nulled, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_dispatcherThread != null)
            {
                // Send priority puts the shutdown ahead of queued normal work. Join then waits for
                // Run to return before the thread is released.
                Dispatcher.BeginInvokeShutdown(DispatcherPriority.Send);
                _dispatcherThread.Join();
                _dispatcherThread = null;
            }

            if (_dispatcherSetEvent != null)
            {
                _dispatcherSetEvent.Close();
                _dispatcherSetEvent = null;
            }
        }
    }
}
