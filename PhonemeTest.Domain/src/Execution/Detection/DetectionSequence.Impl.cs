/*
 * Wraps a detection algorithm together with its phonemes and items. Each step of running a
 * sequence (picking the next item, storing a result, counting reversals, checking the short
 * criteria, finishing) is handed straight to that algorithm. The sequence itself keeps the item
 * and phoneme lists and the exactness flag, and raises change notification for the flag.
 */
using System.ComponentModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public partial class DetectionSequence : EntityBase, IDetectionSequence, INotifyPropertyChanged
    {
        private System.Collections.Generic.List<IDetectionItem> _detectionItems;
        private System.Collections.Generic.List<IDetectionPhoneme> _detectionPhonemes;
        [ModelNodeProperty(Id = 2)]
        private int _numberOfStimuliForResult;
        private bool _isExact;
        private readonly IDetectionAlgorithm _detectionAlgorithm;

        public DetectionSequence(IDetectionAlgorithm detectionAlgorithm, 
									  System.Collections.Generic.IEnumerable<IDetectionPhoneme> detectionPhonemes,
									  System.Collections.Generic.IEnumerable<IDetectionItem> detectionItems,
                                      int numberOfStimuliForResult)
        {
            Guard.ArgumentNotNull(detectionAlgorithm, nameof(detectionAlgorithm));
            Guard.ArgumentNotNull(detectionPhonemes, nameof(detectionPhonemes));
            Guard.ArgumentNotNull(detectionItems, nameof(detectionItems));

            // Starts false without calling SetMaxReversalsPerPhoneme, so the algorithm keeps its
            // own initial setting until IsExact is first assigned.
            _isExact = false;
            _numberOfStimuliForResult = numberOfStimuliForResult;
            _detectionAlgorithm = detectionAlgorithm;
            // Both lists are copies, so later changes to the caller's collections don't reach this
            // sequence.
            _detectionPhonemes = new System.Collections.Generic.List<IDetectionPhoneme>(detectionPhonemes);
            _detectionItems = new System.Collections.Generic.List<IDetectionItem>(detectionItems);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsExact
        {
            get => _isExact;
            set
            {
                // The algorithm is updated first, on every assignment, so any listener notified of
                // IsExact already sees the algorithm configured for the new value.
                _detectionAlgorithm.SetMaxReversalsPerPhoneme(value);
                PropertyChanged.ChangeAndNotify(ref _isExact, value, this, nameof(IsExact));
            }
        }

        public int NumberOfStimuliForResult => _numberOfStimuliForResult;

        /// <summary>
        /// Returns the internal list itself, so items a caller adds or removes here also change
        /// what GetTrials filters.
        /// </summary>
        public System.Collections.Generic.IList<IDetectionItem> DetectionItems => _detectionItems;

        public System.Collections.Generic.IList<IDetectionPhoneme> DetectionPhonemes => _detectionPhonemes;

        public int NumberOfReversalsDone => _detectionAlgorithm.GetTotalReversalsDone();

        public bool IsShortCriteriaFulfilled() => _detectionAlgorithm.IsShortCriteriaFulfilled();

        public void FinishSequence()
        {
            _detectionAlgorithm.FinishSequence();
        }

        public bool ConfirmActualItem(IDetectionItem current)
        {
            // Passes back the algorithm's return value unchanged.
            return _detectionAlgorithm.StoreActualResult(current);
        }

        public IDetectionItem GetNextItem(IDetectionItem current)
        {
            return _detectionAlgorithm.CalculateNextItem(current);
        }

        public System.Collections.Generic.IEnumerable<IDetectionItem> GetTrials(bool includeAllItemTypes, bool includeNonPresentedItems, PhonemeType phonemeType)
        {
            // An item must match the phoneme type and have a volume level. For example, an item
            // with a volume level but no reaction is kept only when includeNonPresentedItems is
            // true, and an item without a volume level is always dropped.
            return DetectionItems.Where(item => item.PhonemeType == phonemeType && item.VolumeLevel.HasValue && (includeNonPresentedItems || item.UserReaction != null));
        }
    }    
}
