/*
 * Wraps one timed event activity so that Complete hands it to the owning tracker, which sends it
 * only while that tracker is enabled and in a session; Cancel and Dispose send nothing.
 */
using CSharpAnalytics.Activities;

namespace Norlebex.General.Analytics.GoogleAnalytics.CSharpAnalytics
{
	internal class GoogleTimedEventScope : ITimedEventScope
	{
		private readonly GoogleAnalyticsTracker _analyticsTracker;
		private readonly AutoTimedEventActivity _timedActivity;

		internal GoogleTimedEventScope(GoogleAnalyticsTracker analyticsTracker, AutoTimedEventActivity timedActivity)
		{
			_analyticsTracker = analyticsTracker;
			_timedActivity = timedActivity;
		}

		public void Complete()
		{
			_analyticsTracker.TrackTimedEvent(_timedActivity);
		}

		public void Cancel()
		{
		}

		public void Dispose()
		{
		}
	}
}
