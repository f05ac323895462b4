/*
 * Holds the recognition phase: its recognition items, its logatomes and two result settings
 * (stimulus count and turning-point use). It saves and loads these both as XML and through the
 * model-node properties with ids 0 to 3. Trial control (choosing the next item, storing a result,
 * counting reversals, checking the short criteria and finishing) is handed to the
 * IRecognitionAlgorithm kept in _recognitionAlgorithm. The item and logatome lists are the shared
 * state: the public getters, GetTrials and both serialization paths all work on them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    /// <summary>
    /// Represents the recognition phase
    /// </summary>
    [ModelNode]
    public partial class RecognitionSequence : EntityBase, IRecognitionSequence
    {
        /// <summary>
        /// Items replace this list whole on load. RecognitionItems hands out this same list, so a
        /// caller's edits change the sequence itself.
        /// </summary>
        private List<IRecognitionItem> _recognitionItems;
        private List<IRecognitionLogatome> _recognitionLogatomes;
        /// <summary>
        /// Id 2 must match case 2 in the generated SetProperty and the id passed in GetProperties.
        /// </summary>
        [ModelNodeProperty(Id = 2)]
        private int _numberOfStimuliForResult;
        [ModelNodeProperty(Id = 3)]
        private bool _useTurningPointsForResult;

        /// <summary>
        /// Not part of XML or the model-node properties, so a loaded sequence starts with false.
        /// </summary>
        private bool _isExact;
        private readonly IRecognitionAlgorithm _recognitionAlgorithm;

        /// <summary>
        /// Used when loading from XML or the model-node tree; the algorithm stays null, so
        /// IsExact's setter, NumberOfReversalsDone and the trial methods throw on an instance built
        /// this way.
        /// </summary>
        // A loaded sequence has no algorithm state; it continues as a simple sequence.
        internal RecognitionSequence()
        {
            // A loaded sequence gets a new RecognitionAlgorithm of its own instead of an injected
            // one, so the trial methods start from that object's initial state.
            _recognitionAlgorithm = new RecognitionAlgorithm();
        }

        public override void ReadXml(System.Xml.XmlReader r)
        {
            // Reads the same four properties, under the same names, that WriteXml writes. The
            // element factories ignore their type argument and always build a RecognitionItem or a
            // RecognitionLogatome.
            r.ReadCollectionProperty("RecognitionItems", ref _recognitionItems, "RecognitionItem", type => new RecognitionItem());
            r.ReadCollectionProperty("RecognitionLogatomes", ref _recognitionLogatomes, "RecognitionLogatome", type => new RecognitionLogatome());
            r.ReadPrimitiveValueProperty(__numberOfStimuliForResultPropertyName, ref _numberOfStimuliForResult);
            r.ReadPrimitiveValueProperty(__useTurningPointsForResultPropertyName, ref _useTurningPointsForResult);
        }

        public override void WriteXml(System.Xml.XmlWriter w)
        {
            w.WriteCollectionProperty("RecognitionItems", _recognitionItems, "RecognitionItem");
            w.WriteCollectionProperty("RecognitionLogatomes", _recognitionLogatomes, "RecognitionLogatome");
            w.WritePrimitiveValueProperty(__numberOfStimuliForResultPropertyName, _numberOfStimuliForResult);
            w.WritePrimitiveValueProperty(__useTurningPointsForResultPropertyName, _useTurningPointsForResult);
        }

        public RecognitionSequence(
            IRecognitionAlgorithm recognitionAlgorithm,
            IEnumerable<IRecognitionLogatome> recognitionLogatomes,
            IEnumerable<IRecognitionItem> recognitionItems,
            int numberOfStimuliForResult,
            bool useTurningPointsForResult)
        {
            // numberOfStimuliForResult gets no check, so any int, including zero or a negative
            // value, is stored as given.
            Guard.ArgumentNotNull(recognitionAlgorithm, "recognitionAlgorithm");
            Guard.ArgumentNotNull(recognitionLogatomes, "recognitionLogatomes");
            Guard.ArgumentNotNull(recognitionItems, "recognitionItems");

            _isExact = false; // set 'normal' mode by default
            _numberOfStimuliForResult = numberOfStimuliForResult;
            _useTurningPointsForResult = useTurningPointsForResult;
            _recognitionAlgorithm = recognitionAlgorithm;
            // Copies the given sequences into new lists, so later changes to the caller's
            // collections do not reach this sequence.
            _recognitionLogatomes = new List<IRecognitionLogatome>(recognitionLogatomes);
            _recognitionItems = new List<IRecognitionItem>(recognitionItems);
        }

        public bool IsExact
        {
            get
            {
                return _isExact;
            }
            set
            {
                // The algorithm is told about the new mode before the field changes and listeners
                // are notified, so handlers already see the updated reversal limit.
                _recognitionAlgorithm.SetMaxReversalsPerLogatome(value);
                PropertyChanged.ChangeAndNotify(ref _isExact, value, this);
            }
        }

        public int NumberOfStimuliForResult
        {
            get
            {
                return _numberOfStimuliForResult;
            }
        }

        public bool UseTurningPointsForResult
        {
            get
            {
                return _useTurningPointsForResult;
            }
        }

        public IList<IRecognitionItem> RecognitionItems
        {
            get
            {
                return _recognitionItems;
            }
        }

        public IList<IRecognitionLogatome> RecognitionLogatomes
        {
            get
            {
                return _recognitionLogatomes;
            }
        }

        public int NumberOfReversalsDone
        {
            get
            {
                // Calculated by the algorithm on every read; it is not stored in this class.
                return _recognitionAlgorithm.GetTotalReversalsDone();
            }
        }

        public bool IsShortCriteriaFulfilled()
        {
            return _recognitionAlgorithm.IsShortCriteriaFulfilled();
        }

        public void FinishSequence()
        {
            _recognitionAlgorithm.FinishSequence();
        }

        public bool ConfirmActualItem(IRecognitionItem current)
        {
            // The returned flag is the algorithm's answer to StoreActualResult, passed through
            // unchanged.
            return _recognitionAlgorithm.StoreActualResult(current);
        }

        public IRecognitionItem GetNextItem(IRecognitionItem current)
        {
            return _recognitionAlgorithm.CalculateNextItem(current);
        }

        public IEnumerable<IRecognitionItem> GetTrials(bool includeAllItemTypes, bool includeNonPresentedItems, LogatomeType logatomeType)
        {
            // An item is kept only if all of these hold: its logatome type matches, its level type
            // is one of the seven listed types (or includeAllItemTypes is true), it has a volume
            // level, and it has a user reaction (or includeNonPresentedItems is true). For
            // example, with includeNonPresentedItems false, an Auto item that has a volume but no
            // UserReaction is left out.
            return RecognitionItems
                .Where(
                    item => item.LogatomeType == logatomeType
                    && (includeAllItemTypes
                     || item.LevelType == RecognitionVolumeLevelType.Auto
                     || item.LevelType == RecognitionVolumeLevelType.TestFixed
                     || item.LevelType == RecognitionVolumeLevelType.TestRelativeToLowestThreshold
                     || item.LevelType == RecognitionVolumeLevelType.TestRelativeToHighestThreshold
                     || item.LevelType == RecognitionVolumeLevelType.TestRelativeToThreshold
                     || item.LevelType == RecognitionVolumeLevelType.TestRandom)
                    && item.VolumeLevel.HasValue 
                    && (includeNonPresentedItems || item.UserReaction != null));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gives the model-node tree a snapshot array. The setter builds a new list from the array
        /// it receives, and a null passes through as null.
        /// </summary>
        [ModelNodeProperty(Id = 0)]
        private IRecognitionItem[] RecognitionItemsInternal
        {
            get
            {
                if (_recognitionItems == null)
                {
                    return null;
                }

                return _recognitionItems.ToArray();
            }
            set
            {
                _recognitionItems = value != null ? value.ToList() : null;
            }
        }

        /// <summary>
        /// The key is ignored. Every child created for property id 0 is a new, empty
        /// RecognitionItem.
        /// </summary>
        private RecognitionItem CreateRecognitionItemsInternalEntry(IKey key)
        {
            return new RecognitionItem();
        }

        [ModelNodeProperty(Id = 1)]
        private IRecognitionLogatome[] RecognitionLogatomesInternal
        {
            get
            {
                if (_recognitionLogatomes == null)
                {
                    return null;
                }

                return _recognitionLogatomes.ToArray();
            }
            set
            {
                _recognitionLogatomes = value != null ? value.ToList() : null;
            }
        }

        /// <summary>
        /// The key is ignored here too. Property id 1 always yields a new, empty
        /// RecognitionLogatome.
        /// </summary>
        private RecognitionLogatome CreateRecognitionLogatomesInternalEntry(IKey key)
        {
            return new RecognitionLogatome();
        }
    }
}
