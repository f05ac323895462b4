// Stand-in for CSharpAnalytics.WpfAutoMeasurement of the CSharpAnalytics library (an analytics
// service, not served): it takes the calls and sends nothing.
using System;
using System.Threading.Tasks;

namespace CSharpAnalytics
{
	public abstract class WpfAutoMeasurement
	{
		private readonly MeasurementAnalyticsClient _client = new MeasurementAnalyticsClient();
		private bool _started;

		public MeasurementAnalyticsClient Client
		{
			get { return _client; }
		}

		public void Start(MeasurementConfiguration configuration, string launchKind, TimeSpan uploadInterval)
		{
			// The application's own hooks are wired on the first start, as in the library.
			if (_started)
			{
				return;
			}
			_started = true;
			HookEvents();
		}

		protected abstract void HookEvents();

		protected abstract void UnhookEvents();

		protected abstract Task<T> Load<T>(string name);

		protected abstract Task Save<T>(T data, string name);

		protected void StopRequester()
		{
			// Nothing is queued, so there is nothing to upload or to stop.
		}
	}
}
