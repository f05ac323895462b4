using System;
using System.Threading;

namespace Norlebex.Chinook.Installation.Common.Threading
{
    public static class CrossThreadRunner
    {
        /// <summary>
        /// Runs the delegate on a new STA thread and blocks the caller until it finishes; an
        /// exception of the delegate is thrown again on the caller's thread.
        /// </summary>
        public static TResult RunInSTA<TResult>(Func<TResult> action)
        {
            var result = default(TResult);
            Exception lastException = null;

            // Exceptions are caught on the worker thread because an unhandled one there would end
            // the process.
            var thread = new Thread(() => { try { result = action(); } catch (Exception ex) { lastException = ex; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            if (lastException != null)
            {
                throw lastException;
            }

            return result;
        }
    }
}
