/*
 * Severity checks that all reduce to IsIncluded, which compares enum values numerically.
 */
namespace Norlebex.Core.Logging
{
	public static class LogSeverityExtensions
	{
		public static bool IncludesDebug(this LogSeverity logSeverity)
		{
			return logSeverity.IsIncluded(LogSeverity.Debug);
		}

		public static bool IncludesInfo(this LogSeverity logSeverity)
		{
			return logSeverity.IsIncluded(LogSeverity.Info);
		}

		public static bool IncludesWarning(this LogSeverity logSeverity)
		{
			return logSeverity.IsIncluded(LogSeverity.Warning);
		}

		public static bool IncludesError(this LogSeverity logSeverity)
		{
			return logSeverity.IsIncluded(LogSeverity.Error);
		}

		public static bool IncludesFatal(this LogSeverity logSeverity)
		{
			return logSeverity.IsIncluded(LogSeverity.Fatal);
		}

		public static bool IsIncluded(this LogSeverity configuredSeverity, LogSeverity severity)
		{
			// A severity passes when its enum value is at or above the configured one, so the
			// result depends on the declared order of the LogSeverity members.
			return severity >= configuredSeverity;
		}
	}
}
