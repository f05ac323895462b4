/*
 * Turns tracker settings into the library's measurement configuration, copying account,
 * application name, version text, SSL and IP anonymizing; null settings give null.
 */
using CSharpAnalytics;

namespace Norlebex.General.Analytics.GoogleAnalytics.Extensions
{
	public static class GoogleAnalyticsTrackerSettingsExtensions
	{
		public static MeasurementConfiguration GetMeasurementConfiguration(this GoogleAnalyticsTrackerSettings settings)
		{
			if (settings == null)
			{
				return null;
			}

			return new MeasurementConfiguration(
				settings.AccountId,
				settings.ApplicationName,
				settings.ApplicationVersion.ToString())
			{
				UseSsl = settings.UseSsl,
				AnonymizeIp = settings.AnonymizeIp
			};
		}
	}
}
