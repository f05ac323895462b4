namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus {
	/// <summary>
	/// Phoneme stimulus of the detection test.
	/// </summary>
	public interface IDetectionPhonemeStimulus : IPhonemeStimulus
	{
	}
}
