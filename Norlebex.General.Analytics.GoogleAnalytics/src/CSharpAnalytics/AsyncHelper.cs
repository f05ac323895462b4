using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlebex.General.Analytics.GoogleAnalytics.CSharpAnalytics
{
    /// <summary>
    /// Allows to run sync-over-async calls to prevent deadlocks
    /// </summary>
    internal static class AsyncHelper
    {
        /// <summary>
        /// Runs work on the thread pool rather than the caller's synchronization context, so the
        /// async body can resume without needing the blocked thread.
        /// </summary>
        private static readonly TaskFactory TaskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

        /// <summary>
        /// Runs the async <paramref name="func"/> synchronously
        /// </summary>
        /// <param name="func">The method being run on the default task scheduler</param>
        public static void RunSync(Func<Task> func)
        {
            // Unwrap waits for the inner task, not just for it to be started; GetResult rethrows
            // the original exception rather than an AggregateException.
            TaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the async <paramref name="func"/> synchronously
        /// </summary>
        /// <param name="func">The method being run on the default task scheduler</param>
        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            return TaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }
    }
}
