namespace Norlebex.Core.Logging.LogWriters
{
	/// <summary>
	/// A writer that passes only entries at or above its Severity.
	/// </summary>
	public interface ISeverityBasedLogWriter : ILogWriter
	{
		LogSeverity Severity { get; }
	}
}
