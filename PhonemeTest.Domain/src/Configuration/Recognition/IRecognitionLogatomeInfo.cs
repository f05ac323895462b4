/*
 * Extends ILogatomeInfo with how an entry is used in recognition: its item type, how its volume
 * level is derived, an offset value and a presentation count.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    public interface IRecognitionLogatomeInfo : ILogatomeInfo, IXmlSerializable, ICloneable, INotifyPropertyChanged
    {
        RecognitionItemType ItemType { get; set; }
        RecognitionVolumeLevelType VolumeLevelType { get; set; }

        IScalarContinuousValueInfo<int> OffsetInfo { get; set; }

        int NumberOfPresentations { get; set; }
    }
}
