/*
 * Implements ILogService by forwarding messages to one named log writer, filtered by that writer's
 * severity. Without a writer it uses a shared writer that discards everything, and Initialize can
 * then swap in a real writer exactly once. NamedLogService builds on this for the container: it is
 * created with no writer, receives a name later, and asks ILogManager for the writer with that
 * name. Each message is wrapped in a LogEventArgs stamped with local time and the writer's
 * category.
 */
using System;
using Norlebex.Core.Logging;
using Norlebex.Core.Logging.LogWriters;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Infrastructure.Log
{
    public class LogService : ILogService
    {
        private INamedLogWriter _logWriter;
        /// <summary>
        /// Shared by every instance that has no writer; Initialize compares against it by reference
        /// to recognise an uninitialized service.
        /// </summary>
        private static readonly NullNamedLogWriter NullLogWriter = new NullNamedLogWriter();

        public LogService(INamedLogWriter initialLogWriter)
        {
            // A null writer becomes the shared null writer, which leaves the service open to one
            // Initialize call.
            _logWriter = initialLogWriter ?? NullLogWriter;
        }

        public void Initialize(INamedLogWriter logWriter)
        {
            Guard.ArgumentNotNull(logWriter, "logWriter");

            // Any writer other than the shared null one means a writer is already set, whether it
            // came from the constructor or from an earlier Initialize.
            if (_logWriter != NullLogWriter)
            {
                throw new InvalidOperationException("Log service already initialized");
            }

            _logWriter = logWriter;
        }

        #region ILogService Members

        public LogSeverity Severity
        {
            get { return _logWriter.Severity; }
        }

        public bool IsDebug
        {
            get { return _logWriter.Severity.IncludesDebug(); }
        }

        public bool IsInfo
        {
            get { return _logWriter.Severity.IncludesInfo(); }
        }

        public bool IsWarning
        {
            get { return _logWriter.Severity.IncludesWarning(); }
        }

        public bool IsError
        {
            get { return _logWriter.Severity.IncludesError(); }
        }

        public bool IsFatal
        {
            get { return _logWriter.Severity.IncludesFatal(); }
        }

        public ILogWriter LogWriter
        {
            get { return _logWriter; }
        }

        public string Category
        {
            get { return _logWriter.Category; }
        }

        public void Debug(object message)
        {
            // The message is turned into text before LogMessage checks severity, so a null message
            // throws even when the level is filtered out; the other object overloads behave the
            // same.
            LogMessage(LogSeverity.Debug, message.ToString());
        }

        public void Info(object message)
        {
            LogMessage(LogSeverity.Info, message.ToString());
        }

        public void Warn(object message)
        {
            LogMessage(LogSeverity.Warning, message.ToString());
        }

        public void Error(object message)
        {
            LogMessage(LogSeverity.Error, message.ToString());
        }

        public void Fatal(object message)
        {
            LogMessage(LogSeverity.Fatal, message.ToString());
        }


        public void Debug(object message, Exception exception)
        {
            LogMessage(LogSeverity.Debug, message.ToString(), exception: exception);
        }

        public void Info(object message, Exception exception)
        {
            LogMessage(LogSeverity.Info, message.ToString(), exception: exception);
        }

        public void Warn(object message, Exception exception)
        {
            LogMessage(LogSeverity.Warning, message.ToString(), exception: exception);
        }

        public void Error(object message, Exception exception)
        {
            LogMessage(LogSeverity.Error, message.ToString(), exception: exception);
        }

        public void Fatal(object message, Exception exception)
        {
            LogMessage(LogSeverity.Fatal, message.ToString(), exception: exception);
        }


        public void DebugFormat(string format, params object[] args)
        {
            // The format string and its arguments travel unformatted inside LogEventArgs; this
            // class never formats them.
            LogMessage(LogSeverity.Debug, format, args);
        }

        public void InfoFormat(string format, params object[] args)
        {
            LogMessage(LogSeverity.Info, format, args);
        }

        public void WarnFormat(string format, params object[] args)
        {
            LogMessage(LogSeverity.Warning, format, args);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            LogMessage(LogSeverity.Error, format, args);
        }

        public void FatalFormat(string format, params object[] args)
        {
            LogMessage(LogSeverity.Fatal, format, args);
        }

        #endregion

        /// <summary>
        /// Returns without building an event when the writer's severity excludes the level, so
        /// filtered calls cost only this check.
        /// </summary>
        private void LogMessage(LogSeverity severity,
                                string message,
                                object[] formatArgs = null,
                                Exception exception = null)
        {
            if (_logWriter.Severity.IsIncluded(severity))
            {
                // The category is read from the current writer at write time, so it changes once
                // Initialize swaps the writer.
                _logWriter.WriteLog(new LogEventArgs(Category, severity, message, formatArgs, null, exception,
                                                     DateTime.Now));
            }
        }

        private sealed class NullNamedLogWriter : INamedLogWriter
        {
            #region ILogWriter Members

            public void WriteLog(LogEventArgs logEntry)
            {
                // Do nothing
            }

            public LogSeverity Severity
            {
                get { return LogSeverity.None; }
            }

            public string Category
            {
                get { return string.Empty; }
            }

            #endregion
        }
    }

    /// <summary>
    /// Container-built log service that starts with the null writer and receives its real writer in
    /// Initialize(name).
    /// </summary>
    public class NamedLogService : LogService, Norlebex.Core.IoC.NamedInitialization.INamedInitialization
    {
        private readonly ILogManager _logManager;
        private bool _initialized;

        public NamedLogService(ILogManager logManager)
            : base(null)
        {
            _logManager = Guard.ArgumentNotNull(logManager, "logManager");
        }

        /// <summary>
        /// _initialized is set only after base.Initialize returns, so if resolving or setting the
        /// writer throws, it stays false and a later call may try again.
        /// </summary>
        public virtual void Initialize(string name)
        {
            if (_initialized)
            {
                throw new InvalidOperationException("Service already initialized");
            }
            base.Initialize(_logManager.ResolveNamedLogWriter(name));
            _initialized = true;
        }
    }
}
