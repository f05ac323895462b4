using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    /// <summary>
    /// Presentation order for recognition: either randomized or taken from the sequence template.
    /// </summary>
    public interface IRecognitionSequenceConfiguration : IXmlSerializable, System.ICloneable, System.ComponentModel.INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Gets or sets the randomize status that indicates in which order to present the logatomes.
        /// </summary>
        /// <value>The randomize status.</value>
        bool RandomizeSequence { get; set; }

        /// <summary>
        /// Gets the template logatomes
        /// </summary>
        IRecognitionSequenceTemplate SequenceTemplate { get; }

        #endregion
    }
}
