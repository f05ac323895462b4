/*
 * Records whether a test is aided, with the hearing aid and its settings as free text, and
 * supports XML, change notification and cloning.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.TestConditions
{
    public interface ITestConditions : IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        bool IsAided { get; set; }
        string HearingAid { get; set; }
        string Settings { get; set; }
    }
}
