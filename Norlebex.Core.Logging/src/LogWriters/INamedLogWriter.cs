namespace Norlebex.Core.Logging.LogWriters
{
	/// <summary>
	/// The writer handed to a log service, carrying the category it was resolved for.
	/// </summary>
	public interface INamedLogWriter : ISeverityBasedLogWriter
	{
		string Category { get; }
	}
}
