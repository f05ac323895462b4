namespace Norlebex.Core.Logging.LogWriters
{
	/// <summary>
	/// Wraps a log writer and forwards only the log entries whose severity
	/// is at or above the configured severity.
	/// </summary>
	public class SeverityBasedLogWriterWrapper : ISeverityBasedLogWriter
	{
		private readonly ILogWriter _wrappedLogWriter;
		/// <summary>
		/// Mutable so the threshold can be changed after construction through Severity.
		/// </summary>
		private LogSeverity _severity;

		public SeverityBasedLogWriterWrapper(ILogWriter logWriter, LogSeverity severity)
		{
			_wrappedLogWriter = logWriter.ArgumentNotNull("logWriter");
			_severity = severity;
		}

		public ILogWriter WrappedLogWriter
		{
			get { return _wrappedLogWriter; }
		}

		#region ISeverityBasedLogWriter Members

		public LogSeverity Severity
		{
			get { return _severity; }
			set { _severity = value; }
		}

		public void WriteLog(LogEventArgs logEntry)
		{
			// Entries at or above the threshold pass, e.g. threshold Warning lets Warning and
			// Error through and drops Info.
			if (logEntry.Severity >= _severity)
				_wrappedLogWriter.WriteLog(logEntry);
		}
    #endregion
	}
}
