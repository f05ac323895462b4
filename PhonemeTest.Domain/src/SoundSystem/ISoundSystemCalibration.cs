using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.SoundSystem
{
    /// <summary>
    /// Represents one calibration of the sound system. The calibration contains all <see cref="ISound"/>s used by the sound system.
    /// </summary>
    public interface ISoundSystemCalibration : IXmlSerializable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the sounds.
        /// </summary>
        /// <value>
        /// The sounds.
        /// </value>
        IList<ISound> Sounds { get; }
    }
}
