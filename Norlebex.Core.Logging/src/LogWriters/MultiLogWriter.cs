using System.Collections.Generic;

namespace Norlebex.Core.Logging.LogWriters
{
	/// <summary>
	/// Hands each entry to every writer added, in the order they were added.
	/// </summary>
	public sealed class MultiLogWriter : ILogWriter
	{
		private readonly List<ILogWriter> _logWriters = new List<ILogWriter>();

		public void Add(ILogWriter logWriter)
		{
			_logWriters.Add(logWriter);
		}

		public void WriteLog(LogEventArgs logEntry)
		{
			foreach (var logWriter in _logWriters)
				logWriter.WriteLog(logEntry);
		}
	}
}
