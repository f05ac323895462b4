/*
 * Per-sequence recognition settings: randomization, a random volume level band, and get-only
 * template and algorithm configuration objects whose contents are edited in place.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    public interface IRecognitionSequenceConfiguration : IXmlSerializable, ICloneable, INotifyPropertyChanged
    {
        bool RandomizeSequence { get; set; }
        int RandomVolumeMinLevel { get; set; }
        int RandomVolumeMaxLevel { get; set; }
     
        IRecognitionSequenceTemplate SequenceTemplate { get; }
        IRecognitionAlgorithmConfiguration AlgorithmConfiguration { get; }
    }
}
