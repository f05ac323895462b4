/*
 * Creates an analytics tracker from one Google tracker configuration plus a flag named for
 * starting a session automatically.
 */
using Norlebex.General.Analytics;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Factory
{
    public interface IAnalyticsTrackerFactory
    {
        IAnalyticsTracker CreateGoogleTracker(GoogleTrackerConfiguration trackerConfiguration, bool autoStartSession);
    }
}
