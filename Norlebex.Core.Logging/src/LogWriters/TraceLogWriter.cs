using System.Diagnostics;

namespace Norlebex.Core.Logging.LogWriters
{
	/// <summary>
	/// Writes each entry as a line to the trace listeners.
	/// </summary>
	public sealed class TraceLogWriter : ILogWriter
	{
		/// <summary>
		/// Null leaves Trace.AutoFlush as it is.
		/// </summary>
		public TraceLogWriter(bool? autoFlush = null)
		{
			if (autoFlush.HasValue)
				Trace.AutoFlush = autoFlush.Value;
		}

		public void WriteLog(LogEventArgs logEntry)
		{
			Trace.WriteLine(logEntry.ToString());
		}
	}
}
