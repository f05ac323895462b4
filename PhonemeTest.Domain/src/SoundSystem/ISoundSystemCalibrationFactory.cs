namespace Norlebex.PhonemeTest.Domain.SoundSystem
{
    /// <summary>
    /// Factory to create new instances of <see cref="ISoundSystemCalibration"/>.
    /// </summary>
    public interface ISoundSystemCalibrationFactory
    {
        /// <summary>
        /// Creates a new calibration.
        /// </summary>
        /// <param name="maxOutputLevel">The maximum output level.</param>
        /// <returns></returns>
        ISoundSystemCalibration CreateNew(int maxOutputLevel);
    }
}
