using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain
{
    /// <summary>
    /// A sound that can be written to XML. It classifies the same sound three ways: by type, by
    /// frequency and by pressure.
    /// </summary>
    public interface ISound : IXmlSerializable, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Type
        /// </summary>
        SoundType SoundType { get; }

        /// <summary>
        /// Type by frequency
        /// </summary>
        SoundTypeFrequency SoundTypeFrequency { get; }

        /// <summary>
        /// Type by pressure
        /// </summary>
        SoundTypePressure SoundTypePressure { get; }

        /// <summary>
        /// Gets value of volume level.
        /// </summary>
        /// <value>The volume level.</value>
        int VolumeLevel { get; }

        #endregion
    }
}
