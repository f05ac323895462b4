namespace Norlebex.PhonemeTest.Domain.Configuration
{
    /// <summary>
    /// Read-only sound settings: the sound type and the volume level.
    /// </summary>
    public interface ISoundInfo
    {
        #region Properties


        /// <summary>
        /// Type
        /// </summary>
        SoundType SoundType { get; }

        /// <summary>
        /// Gets value of volume level.
        /// </summary>
        /// <value>The volume level.</value>
        int VolumeLevel { get; }

        #endregion
    }
}
