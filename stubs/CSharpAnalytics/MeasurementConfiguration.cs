// Stand-in for CSharpAnalytics.MeasurementConfiguration of the CSharpAnalytics library (an
// analytics service, not served).
namespace CSharpAnalytics
{
	public class MeasurementConfiguration
	{
		public MeasurementConfiguration(string accountId, string applicationName, string applicationVersion)
		{
		}

		public bool UseSsl { get; set; }

		public bool AnonymizeIp { get; set; }
	}
}
