/*
 * Bundles the logatome recognition settings: a settable default threshold range, an observable
 * logatome list and the algorithm settings; the whole configuration is XML-serializable, cloneable
 * and reports property changes.
 */
using Norlebex.ModelFramework.ValueRanges;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    public interface IRecognitionConfiguration : IXmlSerializable, System.ICloneable, System.ComponentModel.INotifyPropertyChanged
    {
        IScalarContinuousValueRange<int> LevelThresholdDefault { get; set; }

        ObservableCollection<ILogatomeInfo> Logatomes { get; }

        IRecognitionAlgorithmConfiguration AlgorithmConfiguration { get; }

    }
}
