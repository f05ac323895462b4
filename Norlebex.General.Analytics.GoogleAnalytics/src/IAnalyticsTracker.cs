using System;

namespace Norlebex.General.Analytics
{
	/// <summary>
	/// One usage-statistics tracker: sessions, screen views, exceptions, events, timed events and
	/// custom dimensions.
	/// </summary>
	public interface IAnalyticsTracker
	{
		void StartNewSession();

		void TrackScreenView(string screenName);

		void TrackException(Exception exception);

		void TrackEvent(string category, string action, string label = null, int? value = null);

		ITimedEventScope TrackTimedEvent(string category, string action, string label = null);

		void SetCustomDimension(int index, string value);
	}
}
