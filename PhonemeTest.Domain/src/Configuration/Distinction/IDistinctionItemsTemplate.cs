/*
 * Describes how one block of distinction items is built: whether its order is randomized, level
 * offset ranges for the carrier and test phonemes, and ushort counts and positions.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Norlebex.ModelFramework.ValueRanges;

namespace Norlebex.PhonemeTest.Domain.Configuration.Distinction
{
    public interface IDistinctionItemsTemplate : IXmlSerializable, ICloneable, INotifyPropertyChanged
    {
        bool RandomizeSequence { get; set; }

        /// <summary>
        /// The offsets use IScalarContinuousValueRange&lt;int&gt; instead of separate Min and Max
        /// ints.
        /// </summary>
        IScalarContinuousValueRange<int> CarrierPhonemeLevelOffsetRange { get; set; }
        ushort CarrierPhonemeIntroLength { get; set; }
        ushort CarrierPhonemePresentations { get; set; }

        IScalarContinuousValueRange<int> TestPhonemeLevelOffsetRange { get; set; }
        ushort TestPhonemePosition { get; set; }
        ushort TestPhonemeMinimalSpacing { get; set; }

        int NumberOfCorrectAnswersForFastAbort { get; set; }

        ushort NumberOfSequencePresentation { get; set; }
    }
}
