using System;
using System.Globalization;

namespace Norlebex.Core.Logging
{
	/// <summary>
	/// One log entry; the format arguments are applied only when a writer renders the entry.
	/// </summary>
	public class LogEventArgs : EventArgs
	{
		private readonly string _category;
		private readonly string _message;
		private readonly object[] _formatArgs;
		private readonly IFormatProvider _formatProvider;
		private readonly Exception _exception;
		private readonly DateTime _timestamp;

		public LogEventArgs(string category, LogSeverity severity, string message, object[] formatArgs,
			IFormatProvider formatProvider, Exception exception, DateTime timestamp)
		{
			_category = category;
			Severity = severity;
			_message = message;
			_formatArgs = formatArgs;
			_formatProvider = formatProvider;
			_exception = exception;
			_timestamp = timestamp;
		}

		public LogSeverity Severity { get; private set; }

		/// <summary>
		/// The log line: time, severity, category, message and the exception, if any.
		/// </summary>
		public override string ToString()
		{
			string message = _formatArgs == null ? _message : string.Format(_formatProvider, _message, _formatArgs);
			string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1,-7} {2}: {3}",
				_timestamp, Severity, _category, message);
			return _exception == null ? line : line + Environment.NewLine + _exception;
		}
	}
}
