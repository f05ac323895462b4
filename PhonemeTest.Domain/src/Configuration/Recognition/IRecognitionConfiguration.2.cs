/*
 * Top-level recognition settings: an enable flag, timing and volume defaults and limits, and two
 * get-only sequence configurations, one for training and one for test, each bundling a template
 * and algorithm settings.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    public interface IRecognitionConfiguration : IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        bool IsEnabled { get; set; }
        int NumberOfPresentationsAllowed { get; set; }

        int LogatomeToLogatomeDelayDefault { get; set; }
        int AnswerToNextOutputDelayDefault { get; set; }
        int NumberOfLogatomesPerStimulus { get; set; }

        int RelativeSpeedStep { get; set; }
        int RelativeAnswerStep { get; set; }
        int MinAnswToOutDelay { get; set; }
        int MaxAnswToOutDelay { get; set; }

        int VolumeStep { get; set; }
        int MinVolumeOffset { get; set; }
        int MaxVolumeOffset { get; set; }

        int TimeExpenseEstimate { get; set; }

        IRecognitionSequenceConfiguration TrainingConfiguration { get; }
        IRecognitionSequenceConfiguration TestConfiguration { get; }

        /// <summary>
        /// Both logatome operations take an IRecognitionLogatomeInfo, which is the element type of
        /// the sequence templates' IntroLogatomes and Logatomes collections.
        /// </summary>
        void RemoveLogatome(IRecognitionLogatomeInfo logatome);
        void CloneLogatome(IRecognitionLogatomeInfo logatome);
    }
}
