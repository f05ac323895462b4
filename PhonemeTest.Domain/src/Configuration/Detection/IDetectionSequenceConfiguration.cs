using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
    /// <summary>
    /// Detection sequence settings: randomization, the template, and the algorithm used while
    /// stepping.
    /// </summary>
    public interface IDetectionSequenceConfiguration : IXmlSerializable, System.ICloneable, System.ComponentModel.INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Gets or sets the randomize status that indicates in which order to present the phonemes.
        /// </summary>
        /// <value>The randomize status.</value>
        bool RandomizeSequence { get; set; }

        /// <summary>
        /// Gets the template phonemes
        /// </summary>
        IDetectionSequenceTemplate SequenceTemplate { get; }

        IDetectionAlgorithmConfiguration AlgorithmConfiguration { get; }

        #endregion
    }
}
