/*
 * Maps the deserialized global configuration element to GlobalConfiguration, copying only the
 * analytics-enabled flag.
 */
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization.Model;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Extensions
{
    public static class GlobalConfigurationExtension
    {
        public static GlobalConfiguration ToGlobalConfiguration(
            this AnalyticsConfigurationGlobalConfiguration globalConfiguration)
        {
            // Returning null lets a caller that invokes this on a possibly null property fall back
            // to its own default.
            if (globalConfiguration == null)
                return null;

            return new GlobalConfiguration
                {
                    IsAnalyticsEnabled = globalConfiguration.IsAnalyticsEnabled
                };
        }
    }
}
