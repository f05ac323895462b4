namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
	/// <summary>
	/// This enumeration is used to define how long a session identified by a tracker should last.
	/// </summary>
	public enum AnalyticsSessionLifetime
	{
		/// <summary>
		/// Session kept for the whole application run, not for a single test.
		/// </summary>
		ApplicationSession,

		TestSession
	}
}
