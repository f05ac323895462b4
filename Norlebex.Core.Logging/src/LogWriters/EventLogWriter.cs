using System.Diagnostics;

namespace Norlebex.Core.Logging.LogWriters
{
	/// <summary>
	/// Writes each entry to the event log under the given source.
	/// </summary>
	public sealed class EventLogWriter : ILogWriter
	{
		private readonly string _source;

		public EventLogWriter(string source)
		{
			_source = source;
		}

		public void WriteLog(LogEventArgs logEntry)
		{
			EventLogEntryType type = logEntry.Severity >= LogSeverity.Error ? EventLogEntryType.Error
				: logEntry.Severity == LogSeverity.Warning ? EventLogEntryType.Warning
				: EventLogEntryType.Information;
			EventLog.WriteEntry(_source, logEntry.ToString(), type);
		}
	}
}
