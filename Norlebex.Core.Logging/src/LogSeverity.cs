namespace Norlebex.Core.Logging
{
	/// <summary>
	/// Severities rise with seriousness, so IsIncluded can compare them; Off and None lie above
	/// Fatal and so include no entry.
	/// </summary>
	public enum LogSeverity
	{
		Debug,
		Info,
		Warning,
		Error,
		Fatal,
		Off,
		None
	}
}
