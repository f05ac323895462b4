/*
 * Exposes the global analytics settings together with a sequence of configurations for Google
 * trackers.
 */
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration
{
    public interface IAnalyticsConfigurationProvider
    {
        GlobalConfiguration GlobalConfiguration { get; }

        IEnumerable<GoogleTrackerConfiguration> GoogleTrackerConfigurations { get; }
    }
}
