/*
 * Holds the global analytics switch; its default of false leaves analytics off.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration
{
    public class GlobalConfiguration
    {
        public bool IsAnalyticsEnabled { get; set; }
    }
}
