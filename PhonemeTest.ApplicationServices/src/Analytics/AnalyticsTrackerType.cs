namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
	/// <summary>
	/// These are the different analytics tracker types used within the application.
	/// </summary>
	public enum AnalyticsTrackerType
	{
		/// <summary>
		/// This tracker is used to track everything in the application independent of a running test session.
		/// </summary>
		Application,

		/// <summary>
		/// This tracker is used to track everything which is linked to a test session.
		/// </summary>
		TestSession,

		/// <summary>
		/// This is the default tracker type.
		/// </summary>
		Default
	}
}
