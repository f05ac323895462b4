/*
 * The stateful detection sequence: it holds items and phonemes, counts reversals, confirms the
 * current item and supplies the next, and filters trials by phoneme.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public interface IDetectionSequence : INotifyPropertyChanged, IXmlSerializable
    {
        bool IsExact { get; set; }
        int NumberOfStimuliForResult { get; }

        IList<IDetectionItem> DetectionItems { get; }
        IList<IDetectionPhoneme> DetectionPhonemes { get; }
        int NumberOfReversalsDone { get; }

        bool IsShortCriteriaFulfilled();
        void FinishSequence();

        /// <summary>
        /// These two members mirror IDetectionAlgorithm's StoreActualResult and CalculateNextItem,
        /// taking and returning IDetectionItem in the same way.
        /// </summary>
        bool ConfirmActualItem(IDetectionItem current);
        IDetectionItem GetNextItem(IDetectionItem current);
        IEnumerable<IDetectionItem> GetTrials(bool includeAllItemTypes, bool includeNonPresentedItems, PhonemeType phonemeType);
    }
}
