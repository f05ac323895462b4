// Stand-in for CSharpAnalytics.Protocols.Measurement.MeasurementActivity of the CSharpAnalytics
// library (an analytics service, not served).
namespace CSharpAnalytics.Protocols.Measurement
{
	public abstract class MeasurementActivity
	{
	}
}
