using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
    /// <summary>
    /// Intro and main phoneme lists are kept apart. GetItems and GetIntroItems return the entries
    /// of one type, and the result can be empty.
    /// </summary>
    public interface IDetectionSequenceTemplate : IXmlSerializable, System.ICloneable
    {
    #region Associations

        /// <summary>
        /// Gets the template phonemes used for intro.
        /// </summary>
        ObservableCollection<IDetectionPhonemeInfo> IntroPhonemes { get; }

        /// <summary>
        /// Gets the template phonemes
        /// </summary>
        ObservableCollection<IDetectionPhonemeInfo> Phonemes { get; }
        #endregion

        List<IDetectionPhonemeInfo> GetItems(PhonemeType phonemeType);

        List<IDetectionPhonemeInfo> GetIntroItems(PhonemeType phonemeType);
    }
}
