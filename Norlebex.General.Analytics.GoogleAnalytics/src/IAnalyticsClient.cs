namespace Norlebex.General.Analytics
{
	/// <summary>
	/// Creates trackers by account ID and holds the user's opt-out for all of them.
	/// </summary>
	public interface IAnalyticsClient
	{
		IAnalyticsTracker CreateTracker(string accountId);

		void SetOptOut(bool optOut);

		bool GetOptOut();
	}
}
