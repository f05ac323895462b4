/*
 * Distinction run state: volume offset, output and answer delays, difficulty, allowed
 * presentations and the list of sequences.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    public interface IDistinction : INotifyPropertyChanged, IXmlSerializable
    {
        int VolumeLevelOffset { get; set; }

        int OutputToNextOutputDelay { get; set; }
        int AnswerToNextOutputDelay { get; set; }

        int DifficultyLevel { get; set; }

        /// <summary>
        /// The whole list is settable, unlike the get-only collections on the configuration side.
        /// </summary>
        IList<IDistinctionSequence> Sequences { get; set; }
        int NumberOfPresentationsAllowed { get; set; }
    }
}
