namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
	/// <summary>
	/// This is the analytics event tracker interface defining all methods which must and can be implemented in concrete analytics event tracker implementations.
	/// </summary>
	public interface IAnalyticsEventTracker
	{
		/// <summary>
		/// Sends an analytics event to the server.
		/// </summary>
		/// <param name="trackerType">The analytics tracker type against the tracking should be made. This affects which settings are used e.g. the analytics user ID or the session lifetime.</param>
		/// <param name="category">An analytics parameter used to label customized analytics events. Events in Google Analytics are grouped by this parameter.</param>
		/// <param name="action">An analytics parameter used to label customized analytics events. Events in Google Analytics can be identified via this parameter.</param>
		/// <param name="label">An analytics parameter used to label customized analytics events.</param>
		/// <param name="value">An analytics parameter used to label customized analytics events. Only integral numbers are accepted.</param>
		/// <param name="customDimension">The custom dimensions which should be sent with this analytics event.</param>
		void TrackEvent(AnalyticsTrackerType trackerType, IAnalyticsParameter category, IAnalyticsParameter action, IAnalyticsParameter label, int? value, IAnalyticsCustomDimension[] customDimension = null);
	}
}
