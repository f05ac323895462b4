/*
 * Detection run state: the phonemes under test, timing and presentation settings, a completion
 * flag, the test sequence and a preview of results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public interface IDetection : IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        IList<IPhoneme> Phonemes { get; }

        int PhonemeToPhonemeDelay { get; set; }
        int AnswerToNextOutputDelay { get; set; }
        int NumberOfPresentationsAllowed { get; set; }
        int NumberOfPhonemesPerStimulus { get; set; }
        bool IsExact { get; set; }

        bool IsCompleted { get; set; }

        IDetectionSequence TestSequence { get; set; }

        /// <summary>
        /// The preview list is get-only; the interface provides UpdateResultPreviewItems to rebuild
        /// it.
        /// </summary>
        List<DetectionResultPreviewItem> ResultPreviewItems { get; }
        void UpdateResultPreviewItems();
    }
}
