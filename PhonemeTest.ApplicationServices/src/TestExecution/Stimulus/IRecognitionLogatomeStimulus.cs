namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus {
	/// <summary>
	/// Logatome stimulus of the recognition test.
	/// </summary>
	public interface IRecognitionLogatomeStimulus : ILogatomeStimulus
	{
	}
}
