namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
	/// <summary>
	/// This enumeration determines how to proceed after an exception occurred.
	/// </summary>
	public enum ExceptionHandlingResult
	{
		/// <summary>
		/// The application has to be closed.
		/// </summary>
		CloseApplication,

		/// <summary>
		/// The application must continue to run.
		/// </summary>
		ContinueRunning
	}
}
