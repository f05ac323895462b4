namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	/// <summary>
	/// This indicates the current application state.
	/// </summary>
	public enum ApplicationState
	{
		/// <summary>
		/// Names which kind of test is running, or Idle when none is running.
		/// </summary>
		RecognitionTestRunning,
		DistinctionTestRunning,
		DetectionTestRunning,
		Idle
	}
}
