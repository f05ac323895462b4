/*
 * Holds a carrier and test phoneme pair with a minimum and maximum correct-percent band, as plain
 * ints with no declared range.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Distinction
{
    public interface IDistinctionStartSequenceCriteria : IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        PhonemeType CarrierPhoneme { get; set; }
        PhonemeType TestPhoneme { get; set; }

        int MinCorrectPercent { get; set; }
        int MaxCorrectPercent { get; set; }
    }
}
