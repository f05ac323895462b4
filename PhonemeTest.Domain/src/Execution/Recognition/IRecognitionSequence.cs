/*
 * The stateful recognition sequence: items, logatomes and a reversal count, with confirm-then-next
 * stepping and trial filtering.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    public interface IRecognitionSequence : INotifyPropertyChanged, IXmlSerializable
    {
        bool IsExact { get; set; }
        int NumberOfStimuliForResult { get; }
        /// <summary>
        /// Both result settings are read-only here and share their names with settings in
        /// IRecognitionAlgorithmConfiguration.
        /// </summary>
        bool UseTurningPointsForResult { get; }

        IList<IRecognitionItem> RecognitionItems { get; }
        IList<IRecognitionLogatome> RecognitionLogatomes { get; }
        int NumberOfReversalsDone { get; }

        bool IsShortCriteriaFulfilled();
        void FinishSequence();

        bool ConfirmActualItem(IRecognitionItem current);
        IRecognitionItem GetNextItem(IRecognitionItem current);
        /// <summary>
        /// Unlike the detection counterpart, trials are filtered by LogatomeType instead of
        /// PhonemeType.
        /// </summary>
        IEnumerable<IRecognitionItem> GetTrials(bool includeAllItemTypes, bool includeNonPresentedItems, LogatomeType logatomeType);
    }
}
