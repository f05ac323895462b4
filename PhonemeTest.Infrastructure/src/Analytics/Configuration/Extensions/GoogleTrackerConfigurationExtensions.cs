/*
 * Converts one deserialized Google tracker XML entry into a typed GoogleTrackerConfiguration,
 * parsing the string enums and turning the millisecond upload interval into a TimeSpan.
 */
using System;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization.Model;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Extensions
{
    public static class GoogleTrackerConfigurationExtensions
    {
        public static GoogleTrackerConfiguration ToGoogleTrackerConfiguration(
            this GoogleTrackerConfigurationXmlModel trackerConfiguration)
        {
            if (trackerConfiguration == null)
                return null;

            AnalyticsTrackerType trackerType;
            // This Enum.TryParse overload is case-sensitive and also accepts numeric strings; a
            // null, misspelled or wrongly cased value fails and throws, which aborts the whole
            // configuration load.
            if (!Enum.TryParse(trackerConfiguration.Type, out trackerType))
                throw new ArgumentOutOfRangeException("trackerConfiguration", "Unsupported tracker type.");

            AnalyticsSessionLifetime sessionLifetime;
            if (!Enum.TryParse(trackerConfiguration.SessionLifetime, out sessionLifetime))
                throw new ArgumentOutOfRangeException("trackerConfiguration", "Unsupported session lifetime.");

            // UploadIntervalMs is milliseconds, so 30000 becomes 30 seconds; an absent element
            // deserializes as 0 and gives TimeSpan.Zero.
            return new GoogleTrackerConfiguration
                {
                    Type = trackerType,
                    SessionLifetime = sessionLifetime,
                    IsEnabled = trackerConfiguration.IsEnabled,
                    TrackingId = trackerConfiguration.TrackingId,
                    AnonymizeIp = trackerConfiguration.AnonymizeIp,
                    UseSsl = trackerConfiguration.UseSsl,
                    UploadInterval = TimeSpan.FromMilliseconds(trackerConfiguration.UploadIntervalMs)
                };
        }
    }
}
