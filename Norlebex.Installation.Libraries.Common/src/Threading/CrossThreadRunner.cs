/*
 * Runs a delegate on a new thread set to a chosen COM apartment state and blocks until it
 * finishes. It then returns the result or rethrows any exception the delegate threw. The Action
 * overloads wrap the action in a function that returns null, so every path goes through Run.
 */
using System;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;

namespace Norlebex.Installation.Libraries.Common.Threading
{
    public static class CrossThreadRunner
    {
        public static TResult RunInMTA<TResult>(Func<TResult> action)
        {
            return Run(action, ApartmentState.MTA);
        }

        public static TResult RunInSTA<TResult>(Func<TResult> action)
        {
            return Run(action, ApartmentState.STA);
        }

        public static void RunInMTA(Action action)
        {
            RunInMTA((Func<object>)(() => { action(); return null; }));
        }

        public static void RunInSTA(Action action)
        {
            RunInSTA((Func<object>)(() => { action(); return null; }));
        }

        private static TResult Run<TResult>(Func<TResult> action, ApartmentState apartmentState)
        {
            var runContext = new RunContext<TResult>();

            // Exceptions are caught on the worker, where an unhandled one would end the process.
            // They are stored in RunContext and rethrown on the caller after Join.
            var thread = new Thread(() => { try { runContext.Result = action(); } catch (Exception ex) { runContext.LastException = ex; } });
            // The apartment state can only be set before Start.
            thread.SetApartmentState(apartmentState);
            thread.Start();
            thread.Join();

            if (runContext.LastException != null)
            {
                ThrowExceptionPreservingStack(runContext.LastException);
            }

            return runContext.Result;
        }

        [ReflectionPermission(SecurityAction.Demand)]
        private static void ThrowExceptionPreservingStack(Exception exception)
        {
            const string RemoteStackTraceString = "_remoteStackTraceString";

            FieldInfo remoteStackTraceString = typeof(Exception).GetField(RemoteStackTraceString, BindingFlags.Instance | BindingFlags.NonPublic);
            if (remoteStackTraceString != null)
            {
                // Copying the worker's trace into the private _remoteStackTraceString field keeps
                // those frames when throw resets the trace. If the field is not found, only the
                // new trace remains.
                remoteStackTraceString.SetValue(exception, exception.StackTrace + Environment.NewLine);
            }
            throw exception;
        }

        private class RunContext<TResult>
        {
            public TResult Result { get; set; }
            public Exception LastException { get; set; }
        }
    }
}
