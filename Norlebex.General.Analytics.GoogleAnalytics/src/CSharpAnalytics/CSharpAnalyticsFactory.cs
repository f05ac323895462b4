/*
 * Creates a tracker's WPF auto-measurement as the subclass that stores its files per tracker ID.
 */
using CSharpAnalytics;

namespace Norlebex.General.Analytics.GoogleAnalytics.CSharpAnalytics
{
	internal class CSharpAnalyticsFactory : ICSharpAnalyticsFactory
	{
		public WpfAutoMeasurement CreateWpfAutoMeasurement(string trackerId)
		{
			return new WpfAutoMeasurementEx(trackerId);
		}
	}
}
