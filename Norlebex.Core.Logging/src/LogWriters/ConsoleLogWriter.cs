using System;

namespace Norlebex.Core.Logging.LogWriters
{
	/// <summary>
	/// Writes each entry as a line to the console.
	/// </summary>
	public sealed class ConsoleLogWriter : ILogWriter
	{
		public void WriteLog(LogEventArgs logEntry)
		{
			Console.WriteLine(logEntry.ToString());
		}
	}
}
