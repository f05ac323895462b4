/*
 * Severity-filtering writer wrapper that also carries the category it was resolved for; its
 * severity defaults to Debug.
 */
namespace Norlebex.Core.Logging.LogWriters
{
	public sealed class NamedLogWriter : SeverityBasedLogWriterWrapper, INamedLogWriter
	{
		public NamedLogWriter(ILogWriter writer, string adjustedCategory, LogSeverity severity = LogSeverity.Debug)
			: base(writer, severity)
		{
			Category = adjustedCategory;
		}

		public string Category { get; private set; }
	}
}
