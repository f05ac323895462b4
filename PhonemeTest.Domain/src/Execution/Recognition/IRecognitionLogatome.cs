using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    /// <summary>
    /// Represents a recognition logatome - it holds its phoneme type (Eva, Geva, Meva) when recognition logatomes are created independed of any test parameters (NumberOfLogatomesPerStimulus).
    /// </summary>
    public interface IRecognitionLogatome : INotifyPropertyChanged, IComparable<LogatomeType>, IXmlSerializable
    {
        /// <summary>
        /// The type is fixed when the logatome is created.
        /// </summary>
        LogatomeType LogatomeType { get; }
    }
}
