namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    using Detection;

    /// <summary>
    /// Provides factory methods to create a <see cref="Execution.Recognition.IRecognition" /> instance.
    /// </summary>
    public interface IRecognitionFactory
    {
        /// <summary>
        /// Builds from the detection of the same session.
        /// </summary>
        IRecognition Initialize(IDetection detection, Configuration.Recognition.IRecognitionConfiguration recognitionConfiguration);

        /// <summary>
        /// Short test mode changes how the test sequence is built.
        /// </summary>
        IRecognitionSequence CreateTestSequence(bool isShortTestMode);

        IRecognitionSequence CreateTrainingSequence();
    }
}
