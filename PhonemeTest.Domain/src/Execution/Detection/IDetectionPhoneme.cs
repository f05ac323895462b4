/*
 * A phoneme in a detection sequence that exposes its PhonemeType and can be compared directly
 * against a PhonemeType value.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public interface IDetectionPhoneme : INotifyPropertyChanged, IComparable<PhonemeType>, IXmlSerializable
    {
        PhonemeType PhonemeType { get; }
    }
}
