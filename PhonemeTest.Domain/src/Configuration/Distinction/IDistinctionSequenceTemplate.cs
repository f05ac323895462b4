/*
 * Pairs a carrier and a test PhonemeType with separate training and test item templates and with
 * start-sequence criteria; the three sub-objects are get-only, so only their contents can change.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Distinction
{
    public interface IDistinctionSequenceTemplate : IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        bool IsStartSequence { get; set; }

        PhonemeType CarrierPhoneme { get; set; }
        PhonemeType TestPhoneme { get; set; }

        IDistinctionItemsTemplate TrainingItemsTemplate { get; }
        IDistinctionItemsTemplate TestItemsTemplate { get; }

        IDistinctionStartSequenceCriteria StartSequenceCriteria { get; }
    }
}
