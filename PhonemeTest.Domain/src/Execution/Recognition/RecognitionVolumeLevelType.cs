namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    /// <summary>
    /// The Test values give start levels for the test sequence, while the others apply to training.
    /// </summary>
    public enum RecognitionVolumeLevelType
    {
        Fixed,           // relative level => volume set as base + relative level
        Auto,           // absolute level => volume set with exact volume level
        /// <summary>
        /// Relative to thresholds from detection.
        /// </summary>
        RelativeToLowestThreshold,
        RelativeToHighestThreshold,
        RelativeToThreshold,
        Random,         // volume set as random within random range

        // start values for test sequence: to be used from long run test
        TestFixed,           // relative level => volume set as base + relative level
        TestRelativeToLowestThreshold,
        TestRelativeToHighestThreshold,
        TestRelativeToThreshold,
        TestRandom,         // volume set as random within random range
    }
}
