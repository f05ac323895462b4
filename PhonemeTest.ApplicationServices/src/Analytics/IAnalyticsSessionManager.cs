namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
	using Norlebex.General.Analytics;
	using Norlebex.PhonemeTest.Domain.Session;

	/// <summary>
	/// This is the analytics session manager interface which is responsible to define the consistent application analytics data model.
	/// </summary>
	public interface IAnalyticsSessionManager
	{
		/// <summary>
		/// This is used to notify the analytics session manager that a new application session begins.
		/// </summary>
		void ApplicationStarted();

		/// <summary>
		/// This is used to notify the analytics session manager that the application session ends.
		/// </summary>
		void ApplicationEnded();

		/// <summary>
		/// This is used to notify the analytics session manager that an audible calibration test begins.
		/// </summary>
		/// <param name="soundType">The sound type played.</param>
		/// <param name="frequency">The frequency of the sound played.</param>
		void CalibrationSoundPlayed(string soundType, string frequency);

		/// <summary>
		/// This is used to notify the analytics session manager that a new screen was displayed by the user.
		/// </summary>
		/// <param name="screenName">The screen which is displayed.</param>
		void ActualScreenChanged(string screenName);

		/// <summary>
		/// This is used to notify the analytics session manager that a new test session was created.
		/// </summary>
		/// <param name="session">The new test session which is created.</param>
		void TestSessionCreated(ISessionEnvelope session);

		/// <summary>
		/// This is used to notify the analytics session manager that a test session has ended.
		/// </summary>
		/// <param name="isSaved">True if the test session is saved after test end.</param>
		void TestSessionEnded(bool isSaved);

		/// <summary>
		/// This is used to notify the analytics session manager that a new test was started.
		/// </summary>
		/// <param name="testType">The type of the test which was started.</param>
		/// <param name="testMode">The mode of the test which was started.</param>
		/// <param name="isCompleted">True if the test was started in completed mode.</param>
		/// <returns>The timed event scope instance.</returns>
		ITimedEventScope TestStarted(string testType, string testMode, bool isCompleted);

		/// <summary>
		/// Reports whether the remote tablet is connected, together with descriptive info about it,
		/// so the analytics data can record connection changes.
		/// </summary>
		void UpdateTabletConnectionState(bool isConnected, string info);
	}
}
