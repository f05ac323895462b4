/*
 * Creates library Google Analytics trackers through the shared GoogleAnalyticsClient. Each
 * tracker's settings come from a GoogleTrackerConfiguration plus the application name and version
 * read from the user interface environment.
 */
using System;
using Norlebex.General.Analytics;
using Norlebex.General.Analytics.GoogleAnalytics;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Factory
{
    public class AnalyticsTrackerFactory : IAnalyticsTrackerFactory
    {
        private readonly IEnvironment _userInterfaceEnvironment;

        public AnalyticsTrackerFactory(IEnvironment userInterfaceEnvironment)
        {
            _userInterfaceEnvironment = userInterfaceEnvironment;
        }

        public IAnalyticsTracker CreateGoogleTracker(GoogleTrackerConfiguration trackerConfiguration, bool autoStartSession)
        {
            var trackerSettings = CreateGoogleTrackerSettings(trackerConfiguration);

            // autoStartSession is passed straight to the client; GoogleAnalyticsTracker always
            // asks for false.
            return GoogleAnalyticsClient.Instance.CreateTracker(trackerSettings, autoStartSession);
        }

        private GoogleAnalyticsTrackerSettings CreateGoogleTrackerSettings(GoogleTrackerConfiguration trackerConfiguration)
        {
            var settings = GoogleAnalyticsClient.Instance.CreateTrackerSettings(trackerConfiguration.TrackingId);
            settings.UseSsl = trackerConfiguration.UseSsl;
            settings.AnonymizeIp = trackerConfiguration.AnonymizeIp;
            settings.UploadInterval = trackerConfiguration.UploadInterval;
            settings.ApplicationName = _userInterfaceEnvironment.ApplicationName;
            // The version string is parsed by the Version constructor, so a value such as 2.1.0
            // works, while a non-numeric one throws and no tracker is created.
            settings.ApplicationVersion = new Version(_userInterfaceEnvironment.ApplicationVersion);

            return settings;
        }
    }
}
