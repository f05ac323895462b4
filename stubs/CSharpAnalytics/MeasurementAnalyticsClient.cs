// Stand-in for CSharpAnalytics.MeasurementAnalyticsClient of the CSharpAnalytics library (an
// analytics service, not served): it takes the activities and sends nothing.
using CSharpAnalytics.Protocols.Measurement;

namespace CSharpAnalytics
{
	public class MeasurementAnalyticsClient
	{
		public void Track(MeasurementActivity activity, bool endSession)
		{
		}

		public void SetCustomDimension(int index, string value)
		{
		}
	}
}
