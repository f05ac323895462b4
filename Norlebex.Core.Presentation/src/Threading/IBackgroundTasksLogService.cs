using System;

namespace Norlebex.Core.Presentation.Threading
{
    /// <summary>
    /// Interface for logging functionality for background tasks
    /// </summary>
    public interface IBackgroundTasksLogService
    {
        /// <summary>
        /// Logs a message with debug level
        /// </summary>
        /// <param name="format">the logging format</param>
        /// <param name="args">the data to log</param>
        void DebugFormat(string format, params object[] args);

        /// <summary>
        /// Logs a message with debug level
        /// </summary>
        /// <param name="message">the logging message</param>
        void Debug(object message);

        /// <summary>
        /// Logs a message with error level
        /// </summary>
        /// <param name="message">the logging message</param>
        /// <param name="t">the exception to log</param>
        void Error(object message, Exception t);
    }
}
