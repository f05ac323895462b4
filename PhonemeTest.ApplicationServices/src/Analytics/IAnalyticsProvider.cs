namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
	using System.Collections.Generic;

	/// <summary>
	/// This is the analytics provider interface defining all methods which must and can be implemented in concrete analytics provider implementations.
	/// </summary>
	public interface IAnalyticsProvider
	{
		/// <summary>
		/// Gets an analytics tracker which is identified by its type.
		/// </summary>
		/// <param name="trackerType">The requested analytics tracker type.</param>
		/// <returns>An analytics tracker which is identified by its type.</returns>
		IAnalyticsTracker GetTracker(AnalyticsTrackerType trackerType);

		/// <summary>
		/// All trackers the provider can hand out through GetTracker.
		/// </summary>
		IEnumerable<IAnalyticsTracker> AvailableTrackers { get; }
	}
}
