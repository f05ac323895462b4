/*
 * Typed settings for one Google Analytics tracker, built from the XML configuration and used both
 * to decide whether a tracker is created and to configure it.
 */
using System;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration
{
    public class GoogleTrackerConfiguration
    {
        public bool IsEnabled { get; set; }

        public string TrackingId { get; set; }

        public AnalyticsTrackerType Type { get; set; }

        public AnalyticsSessionLifetime SessionLifetime { get; set; }
        
        public bool AnonymizeIp { get; set; }

        public bool UseSsl { get; set; }

        public TimeSpan UploadInterval { get; set; }
    }
}
