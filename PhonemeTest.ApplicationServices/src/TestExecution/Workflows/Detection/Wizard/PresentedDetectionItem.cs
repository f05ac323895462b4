namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using Domain;

    /// <summary>
    /// Describes detection item, representing the user answer
    /// </summary>
    public sealed class PresentedDetectionItem : IPresentedDetectionItem
    {
        /// <summary>
        /// Level is stored exactly as given, with no range check. A null isDetected means the
        /// answer is undefined, not that the sound was missed.
        /// </summary>
        public PresentedDetectionItem(PhonemeType phoneme, int level, bool? isDetected)
        {
            Phoneme = phoneme;
            Level = level;
            IsDetected = isDetected;
        }

        /// <summary>
        /// Gets phoneme presented
        /// </summary>
        public PhonemeType Phoneme { get; private set; }

        /// <summary>
        /// Gets phoneme level
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// Gets a value indicating whether phoneme is detected, if null - undefined
        /// </summary>
        public bool? IsDetected { get; private set; }
    }
}
