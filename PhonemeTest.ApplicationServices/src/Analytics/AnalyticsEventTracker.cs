using Norlebex.Core;
using Norlebex.Core.Collections;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.ApplicationServices.Analytics.Extensions;

namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
    /// <summary>
    /// This class used to track the events (like test type selection or duplicating test, etc.)
    /// </summary>
    public class AnalyticsEventTracker : IAnalyticsEventTracker
    {
        private readonly IAnalyticsProvider _analyticsProvider;

        public AnalyticsEventTracker(IAnalyticsProvider analyticsProvider)
        {
            _analyticsProvider = Guard.ArgumentNotNull(analyticsProvider,nameof(analyticsProvider));
        }

        /// <summary>
        /// Track an event
        /// </summary>
        /// <param name="trackerType">target type tracker, where it will be uploaded event</param>
        /// <param name="category">e.g. "Application", "Create Session", "Calibration", "Transducer", etc.</param>
        /// <param name="action">e.g. the method name like "Started", "Completed", "Discarded", etc.</param>
        /// <param name="label">e.g. the value of variable or object to identify the action</param>
        /// <param name="value">must be a non negative integer</param>
        public void TrackEvent(AnalyticsTrackerType trackerType,IAnalyticsParameter category, IAnalyticsParameter action, 
            IAnalyticsParameter label, int? value, IAnalyticsCustomDimension[] customDimensions = null)
        {
            // The tracker is looked up on every call rather than cached, so the provider decides
            // which instance serves each tracker type.
            var tracker = _analyticsProvider.GetTracker(trackerType);

            // Custom dimensions are set on the tracker before the event is sent, so they apply to
            // this event; a null array sets none.
            customDimensions?.Foreach(cd =>
            {
                // A null element is passed on as index 0 by GetIndex rather than throwing.
                tracker.SetCustomDimension(cd.GetIndex(),cd.GetValue());
            });

            // Null category, action or label reach the tracker as null strings through GetValue.
            tracker.TrackEvent(category.GetValue(), action.GetValue(), label.GetValue(), value);
        }
    }
}
