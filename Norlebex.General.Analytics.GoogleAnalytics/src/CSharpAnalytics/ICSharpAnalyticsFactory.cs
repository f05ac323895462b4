/*
 * Abstraction the tracker uses to obtain its WPF auto-measurement for an account ID.
 */
using CSharpAnalytics;

namespace Norlebex.General.Analytics.GoogleAnalytics.CSharpAnalytics
{
	internal interface ICSharpAnalyticsFactory
	{
		WpfAutoMeasurement CreateWpfAutoMeasurement(string trackerId);
	}
}
