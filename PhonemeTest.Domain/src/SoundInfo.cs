namespace Norlebex.PhonemeTest.Domain
{
    using System;
    using PhonemeTest.Domain.Configuration;
    using System.Xml.Serialization;

    /// <summary>
    /// Class to give information about a sound
    /// </summary>
    public class SoundInfo : EntityBase, ISoundInfo
    {
        /// <summary>
        /// constructor of the SoundInfo
        /// </summary>
        /// <param name="soundType">Type of the sound</param>
        /// <param name="volumeLevel">volume level of the sound</param>
        public SoundInfo(SoundType soundType, int volumeLevel)
        {
            // Both values are set only here, so a SoundInfo never changes after construction.
            SoundType = soundType;
            VolumeLevel = volumeLevel;
        }

        #region Implementation of ISoundInfo
        /// <summary>
        /// Gets the type of the sound.
        /// </summary>
        /// <value>
        /// The type of the sound.
        /// </value>
        public SoundType SoundType { get; private set; }

        /// <summary>
        /// Gets the volume level.
        /// </summary>
        /// <value>
        /// The volume level.
        /// </value>
        public int VolumeLevel { get;  private set; }    
        #endregion

        #region Implementation of IXmlSerializable

        /// <summary>
        /// This parameterless constructor leaves SoundType at its default and VolumeLevel at 0.
        /// </summary>
        internal SoundInfo()
        {
        }

        public override void ReadXml(System.Xml.XmlReader r)
        {
            throw new NotImplementedException();
        }

        public override void WriteXml(System.Xml.XmlWriter w)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
