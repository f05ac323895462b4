namespace Norlebex.PhonemeTest.Domain
{
    /// <summary>
    /// Audibility state of a phoneme. Accept returns a new audibility value rather than changing
    /// this one.
    /// </summary>
    public interface IPhonemeAudibility 
    {
        /// <summary>
        /// Got if the phoneme was audible or not
        /// </summary>
        bool IsAudible { get; } 

        /// <summary>
        /// Gets if the phoneme has been accepted or needs preperation for next test step
        /// </summary>
        bool IsAccepted { get; }

        IPhonemeAudibility Accept();
    }
}
