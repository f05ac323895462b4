/*
 * Execution-side distinction sequence for one carrier and test phoneme pair: training and test
 * item blocks, block size, fast-abort count, completion state and start-sequence criteria.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    public interface IDistinctionSequence : INotifyPropertyChanged, IXmlSerializable
    {
        PhonemeType CarrierPhoneme { get; }
        PhonemeType TestPhoneme { get; }

        int NumberOfStimuliPerBlock { get; }

        int NumberOfCorrectAnswersForFastAbort { get; }

        bool IsCompleted { get; set; }

        IDistinctionItems Training { get; }
        IDistinctionItems Test { get; }

        bool IsStartSequence { get; }
        /// <summary>
        /// This is the same criteria type that IDistinctionSequenceTemplate exposes.
        /// </summary>
        IDistinctionStartSequenceCriteria StartSequenceCriteria { get; }
    }
}
