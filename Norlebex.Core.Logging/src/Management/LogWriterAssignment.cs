namespace Norlebex.Core.Logging.Management
{
	/// <summary>
	/// One member of a writer set: the writer's name and the lowest severity it receives.
	/// </summary>
	public sealed class LogWriterAssignment
	{
		public LogWriterAssignment(string logWriterName, LogSeverity severity)
		{
			LogWriterName = logWriterName;
			Severity = severity;
		}

		public string LogWriterName { get; private set; }

		public LogSeverity Severity { get; private set; }
	}
}
