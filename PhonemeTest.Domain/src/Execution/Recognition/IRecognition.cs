/*
 * Recognition run state: volume offset, timing and presentation limits, exactness and completion
 * flags, separate settable training and test sequences, and result preview items.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    public interface IRecognition : INotifyPropertyChanged, IXmlSerializable
    {
        int VolumeLevelOffset { get; set; }

        int LogatomeToLogatomeDelay { get; set; }
        int AnswerToNextOutputDelay { get; set; }
        int NumberOfPresentationsAllowed { get; set; }
        int NumberOfLogatomesPerStimulus { get; set; }

        bool IsExact { get; set; }

        bool IsCompleted { get; set; }

        IRecognitionSequence TestSequence { get; set; }
        IRecognitionSequence TrainingSequence { get; set; }

        List<RecognitionResultPreviewItem> ResultPreviewItems { get; }
        /// <summary>
        /// This flag is settable and separate from TestSequence, so whether a test sequence may be
        /// created is recorded independently of whether one is set.
        /// </summary>
        bool IsCreationOfTestSequencePossible { get; set; }
    }
}
