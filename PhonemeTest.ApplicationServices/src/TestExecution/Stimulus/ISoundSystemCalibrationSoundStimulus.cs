namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus {
	/// <summary>
	/// Sound stimulus of the sound system calibration.
	/// </summary>
	public interface ISoundSystemCalibrationSoundStimulus : ISoundStimulus
	{
	}
}
