using System.ComponentModel;

namespace Norlebex.PhonemeTest.Domain
{
    using System;
    using System.Xml;
    using Norlebex.Core;
    using PhonemeTest.Domain.Configuration;
    using System.Xml.Serialization;

    /// <summary>
    /// Class provide all information for an Sound played during a test
    /// </summary>
    public class Sound : EntityBase, ISound, INotifyPropertyChanged
    {
        private readonly SoundType _soundType;
        private readonly SoundTypeFrequency _soundTypeFrequency;
        private readonly SoundTypePressure _soundTypePressure;
        private int _volumeLevel;

        /// <summary>
        /// constructor
        /// <param name="soundType">Type of the sound</param>
        /// <param name="volumeLevel">volume level for this sound</param>
        /// </summary>
        public Sound(SoundType soundType, int volumeLevel)
        {
            // The SoundType is also stored as frequency and pressure values through conversions
            // from SoundType, so all three always come from the one constructor argument.
            _soundType = soundType;
            _soundTypeFrequency = (SoundTypeFrequency)soundType;
            _soundTypePressure = (SoundTypePressure)soundType;
            VolumeLevel = volumeLevel;
        }

        /// <summary>
        /// Gets the type of the sound.
        /// </summary>
        /// <value>
        /// The type of the sound.
        /// </value>
        public SoundType SoundType
        {
            get { return _soundType; }
        }

        /// <summary>
        /// Gets the sound type frequency.
        /// </summary>
        /// <value>
        /// The sound type frequency.
        /// </value>
        public SoundTypeFrequency SoundTypeFrequency
        {
            get { return _soundTypeFrequency; }
        }

        /// <summary>
        /// Gets the sound type pressure.
        /// </summary>
        /// <value>
        /// The sound type pressure.
        /// </value>
        public SoundTypePressure SoundTypePressure
        {
            get { return _soundTypePressure; }
        }
        
        /// <summary>
        /// Gets the volume level.
        /// </summary>
        /// <value>
        /// The volume level.
        /// </value>
        public int VolumeLevel
        {
            get { return _volumeLevel; }
            private set
            {
                // Setting the same level again raises no PropertyChanged event, so listeners only
                // hear about real changes.
                if (Equals(_volumeLevel,value))
                {
                    return;
                }
                _volumeLevel = value;
                // This is raised after the field is written, so a handler that reads VolumeLevel
                // sees the new value.
                PropertyChanged.Notify(this, "VolumeLevel");
            }
        }

        #region Implementation of IXmlSerializable
        /// <summary>
        /// This parameterless constructor leaves the sound type fields at their defaults and the
        /// volume at 0.
        /// </summary>
        internal Sound()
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

        #region Notify
        
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
