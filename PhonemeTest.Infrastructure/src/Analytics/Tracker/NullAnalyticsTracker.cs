/*
 * Provides a tracker and a timed-event scope whose methods do nothing, so code can call tracking
 * methods without checking whether analytics is active. The provider returns this tracker whenever
 * no real tracker of the requested type is available.
 */
using System;
using Norlebex.General.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Tracker
{
    public class NullAnalyticsTracker : Norlebex.PhonemeTest.ApplicationServices.Analytics.IAnalyticsTracker
    {
        private readonly AnalyticsTrackerType _trackerType;

        public NullAnalyticsTracker(AnalyticsTrackerType trackerType)
        {
            // The requested type is kept, so Type still reports what the caller asked for.
            _trackerType = trackerType;
        }

        public AnalyticsTrackerType Type
        {
            get { return _trackerType; }
        }

        public AnalyticsSessionLifetime SessionLifetime
        {
            // Reports the enum's default value, since there is no configuration to read it from.
            get { return default(AnalyticsSessionLifetime); }
        }

        public void StartNewApplicationSession()
        {
        }

        public void StartNewTestSession(string category, string action, string label)
        {
        }

        public void TrackScreenView(string screenName)
        {
        }

        public void TrackException(Exception exception)
        {
        }

        public void TrackEvent(string category, string action, string label = null, int? value = null)
        {
        }

        public ITimedEventScope TrackTimedEvent(bool isCompleted, string category, string action, string label = null)
        {
            // Callers of TrackTimedEvent get a do-nothing scope here.
            return new NullTimedEventScope();
        }

        public void SetCustomDimension(int index, string value)
        {
        }
    }

    /// <summary>
    /// Returned by the no-op tracker, so callers can complete, cancel or dispose the scope, for
    /// example in a using block, with no effect.
    /// </summary>
    public class NullTimedEventScope : ITimedEventScope
    {
        public void Dispose()
        {
        }

        public void Complete()
        {
        }

        public void Cancel()
        {
        }
    }
}
