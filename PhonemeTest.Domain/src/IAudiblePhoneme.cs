namespace Norlebex.PhonemeTest.Domain
{
    /// <summary>
    /// Exposes the hearing threshold level measured for a phoneme.
    /// </summary>
    public interface IAudiblePhoneme
    {
        /// <summary>
        /// Gets the hearing threshold level.
        /// </summary>
        int HearingThresholdLevel { get; }
    }
}
