// Stand-in for the activities in CSharpAnalytics.Activities of the CSharpAnalytics library (an
// analytics service, not served): events, screen views, exceptions and auto-timed events.
using CSharpAnalytics.Protocols.Measurement;

namespace CSharpAnalytics.Activities
{
	public class EventActivity : MeasurementActivity
	{
		public EventActivity(string action, string category, string label = null, int? value = null)
		{
		}
	}

	public class ScreenViewActivity : MeasurementActivity
	{
		public ScreenViewActivity(string screenName)
		{
		}
	}

	public class ExceptionActivity : MeasurementActivity
	{
		public ExceptionActivity(string description)
		{
		}
	}

	public class AutoTimedEventActivity : MeasurementActivity
	{
		public AutoTimedEventActivity(string category, string variable, string label)
		{
		}
	}
}
