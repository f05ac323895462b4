/*
 * Declares the editable settings for distinction tests: numeric defaults and Min/Max pairs as
 * plain int properties, plus a collection of sequence templates. Implementers must support XML
 * round-tripping, change notification and cloning, because the interface extends IXmlSerializable,
 * INotifyPropertyChanged and ICloneable.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Distinction
{
    public interface IDistinctionConfiguration : IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        bool IsEnabled { get; set; }
        int OutputToNextOutputDelayDefault { get; set; }
        int AnswerToNextOutputDelayDefault { get; set; }
        int DifficultyLevelDefault { get; set; }

        int RelativeSpeedStep { get; set; }
        int MinOutToOutDelay { get; set; }
        int MaxOutToOutDelay { get; set; }

        int RelativeAnswerStep { get; set; }
        int MinAnswToOutDelay { get; set; }
        int MaxAnswToOutDelay { get; set; }

        int VolumeStep { get; set; }
        int MinVolumeOffset { get; set; }
        int MaxVolumeOffset { get; set; }

        int MinDifficultyLevel { get; set; }
        int MaxDifficultyLevel { get; set; }

        int TimeExpenseEstimate { get; set; }

        int MinDifferenceRecognitionToDetectionForWarning { get; set; }
        int MinNumberOfRecognitionConfusionForDistinction { get; set; }
        int NumberOfPresentationsAllowed { get; set; }

        /// <summary>
        /// The collection is get-only, so callers change the template set by editing it or through
        /// RemoveSequence and CloneSequence, and bound views see each change through
        /// CollectionChanged.
        /// </summary>
        ObservableCollection<IDistinctionSequenceTemplate> SequenceTemplates { get; }

        void RemoveSequence(IDistinctionSequenceTemplate sequence);

        void CloneSequence(IDistinctionSequenceTemplate sequence);
    }
}
