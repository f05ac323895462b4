namespace Norlebex.PhonemeTest.ApplicationServices.InlineWizard
{
	/// <summary>
	/// Tells how an engine ended, either finished or canceled.
	/// </summary>
	public enum InlineEngineResult
	{
		/// <summary>
		/// Engine is finished.
		/// </summary>
		Finished,

		/// <summary>
		/// Engine is canceled.
		/// </summary>
		Canceled
	}
}
