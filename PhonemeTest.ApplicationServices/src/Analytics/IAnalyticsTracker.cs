namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
	using System;

	using Norlebex.General.Analytics;

	/// <summary>
	/// This is the analytics tracker interface defining all methods which must and can be implemented in concrete analytics tracker implementations.
	/// </summary>
	public interface IAnalyticsTracker
	{
		/// <summary>
		/// Tracker type that selects settings such as the user ID and the session lifetime.
		/// </summary>
		AnalyticsTrackerType Type { get; }

		/// <summary>
		/// Tells whether this tracker's session spans the application run or a single test session.
		/// </summary>
		AnalyticsSessionLifetime SessionLifetime { get; }

		/// <summary>
		/// Begins a session that lasts for the application run.
		/// </summary>
		void StartNewApplicationSession();

		/// <summary>
		/// Begins a session tied to one test, labelled by the given category, action and label.
		/// </summary>
		void StartNewTestSession(string category, string action, string label);

		void TrackScreenView(string screenName);

		void TrackException(Exception exception);

		void TrackEvent(string category, string action, string label = null, int? value = null);

		/// <summary>
		/// Returns a scope for an event whose duration is measured, started in completed or
		/// non-completed mode.
		/// </summary>
		ITimedEventScope TrackTimedEvent(bool isCompleted, string category, string action, string label = null);

		/// <summary>
		/// Index selects the custom dimension slot in the analytics model.
		/// </summary>
		void SetCustomDimension(int index, string value);
	}
}
