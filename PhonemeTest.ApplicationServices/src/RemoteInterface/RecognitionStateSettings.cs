/*
 * Holds the recognition state shown on the remote interface and raises change notifications for
 * each property. Update rebuilds the button list only when the item count, the set of logatome
 * types or the reaction result differs from the last call. While rebuilding, it marks each item as
 * correct, wrong or pressed, then checks each flag and the progress value for a change. It returns
 * whether anything changed, so the caller decides whether to raise its own event. The engine stage
 * is stored separately through UpdateCurrentStage.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Common;

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    public class RecognitionStateSettings : ValidatableBase, IRecognitionStateSettings
    {
        private readonly ITranslationManager _translationManager;
        /// <summary>
        /// Rebuilt in place when it changes; the RecognitionItems property returns this same list.
        /// </summary>
        private readonly List<IRemoteInterfaceRecognitionItem> _recognitionItems;
        /// <summary>
        /// Set at the end of every Update call and compared against on the next one.
        /// </summary>
        private RecognitionUserReactionResult _previousUserReactionResult;
        private bool _isSoundPlaying;
        private bool _isUserAnswerRequired;
        private bool _isRepeatEnabled;
        private int _progress;
        private bool _isTraining;
        private bool _isSequenceRunning;
        private bool _isCorrectAnswer;
        private bool _isWrongAnswer;
        private string _recognitionEngineStage;

        public RecognitionStateSettings(ITranslationManager translationManager)
        {
            _translationManager = translationManager;
            _recognitionItems = new List<IRemoteInterfaceRecognitionItem>();
        }

        public bool Update(bool isSequenceRunning, bool isTraining, IList<IRecognitionLogatome> recognitionItems, 
            bool isSoundPlaying, bool isUserAnswerRequired, bool isRepeatEnabled, int progress, RecognitionUserReactionResult currentUserReactionResult, bool isTrainingWithFeedback)
        {
            // The answer flags start false. When the list is not rebuilt, both IsCorrectAnswer and
            // IsWrongAnswer are therefore cleared by the calls below.
            var hasChanged = false;
            bool isCorrectAnswer = false;
            bool isWrongAnswer = false;
            if (HasRecognitionItemCountChanged(recognitionItems) || HasLogatomeTypesChanged(recognitionItems) || HasUserReactionResultChanged(currentUserReactionResult))
            {
                _recognitionItems.Clear();
                // Holds the chosen type when a reaction exists, and null otherwise.
                var chosen = currentUserReactionResult != null ? currentUserReactionResult.Chosen : null;
                foreach (var recognitionItem in recognitionItems)
                {
                    // An item is correct when feedback is on and it is the expected type. This
                    // holds even when the user chose another item, so the expected button is
                    // marked next to the wrong one.
                    var isCorrect = currentUserReactionResult != null &&
                                    isTrainingWithFeedback &&
                                    currentUserReactionResult.Expected == recognitionItem.LogatomeType;

                    // An item is wrong only with feedback, when the choice differs from the
                    // expected type and this item is the chosen one. For example, expected A and
                    // chosen B with feedback gives A IsCorrect and B IsWrong.
                    var isWrong = currentUserReactionResult != null &&
                                  currentUserReactionResult.Expected != currentUserReactionResult.Chosen &&
                                  (isTrainingWithFeedback && currentUserReactionResult.Chosen == recognitionItem.LogatomeType);

                    var newRecognitionItem = new RemoteInterfaceRecognitionItem
                                        {
                                            LogatomeType = recognitionItem.LogatomeType, 
                                            LogatomeTypeName = _translationManager.TranslateEnum(recognitionItem.LogatomeType, EnumTranslationType.Normal),
                                            IsCorrect = isCorrect,
                                            IsWrong = isWrong,
                                            IsRemotePressed = !isCorrect && !isWrong && (chosen.HasValue && recognitionItem.LogatomeType == chosen.Value)
            };
                
                    isCorrectAnswer |= newRecognitionItem.IsCorrect;
                    isWrongAnswer |= newRecognitionItem.IsWrong;
                    _recognitionItems.Add(newRecognitionItem);
                }
                
                hasChanged = true;
                Notify("RecognitionItems");
            }

            // Stored even when nothing was rebuilt, so the next call compares against this result.
            _previousUserReactionResult = currentUserReactionResult;
            
            hasChanged |= ChangeAndNotify(ref _isSoundPlaying, isSoundPlaying, "IsSoundPlaying");
            hasChanged |= ChangeAndNotify(ref _isUserAnswerRequired, isUserAnswerRequired, "IsUserAnswerRequired");
            // Set only when a correct item exists and no wrong one does. In the expected A, chosen
            // B case both locals are true, so only IsWrongAnswer ends up set.
            hasChanged |= ChangeAndNotify(ref _isCorrectAnswer, isCorrectAnswer && isWrongAnswer == false, "IsCorrectAnswer");
            hasChanged |= ChangeAndNotify(ref _isWrongAnswer, isWrongAnswer, "IsWrongAnswer");
            hasChanged |= ChangeAndNotify(ref _isRepeatEnabled, isRepeatEnabled, "IsRepeatEnabled");
            hasChanged |= ChangeAndNotify(ref _progress, progress, "Progress");
            hasChanged |= ChangeAndNotify(ref _isTraining, isTraining, "IsTraining");
            hasChanged |= ChangeAndNotify(ref _isSequenceRunning, isSequenceRunning, "IsSequenceRunning");
            UpdateIsValid(true);
            return hasChanged;
        }

        public bool UpdateCurrentStage(RecognitionEngineStage currentStage)
        {
            // Stores the stage as its enum name, and notifies only when that string differs.
            return ChangeAndNotify(ref _recognitionEngineStage, currentStage.ToString(), "RecognitionEngineStage");
        }

        public IEnumerable<IRemoteInterfaceRecognitionItem> RecognitionItems
        {
            get { return _recognitionItems; }
        }

        public bool IsSoundPlaying
        {
            get { return _isSoundPlaying; }
        }

        public bool IsUserAnswerRequired
        {
            get { return _isUserAnswerRequired; }
        }

        public bool IsCorrectAnswer
        {
            get { return _isCorrectAnswer; }
        }
        
        public bool IsWrongAnswer
        {
            get { return _isWrongAnswer; }
        }
        
        public bool IsRepeatEnabled
        {
            get { return _isRepeatEnabled; }
        }

        public int Progress
        {
            get { return _progress; }
        }

        public bool IsSequenceRunning
        {
            get { return _isSequenceRunning; }
        }

        public bool IsTraining
        {
            get { return _isTraining; }
        }

        public string RecognitionEngineStage
        {
            get { return _recognitionEngineStage; }
        }

        private bool HasRecognitionItemCountChanged(IList<IRecognitionLogatome> recognitionItems)
        {
            return recognitionItems.Count != _recognitionItems.Count;
        }

        private bool HasLogatomeTypesChanged(IList<IRecognitionLogatome> recognitionItems)
        {
            // True when any incoming type is missing from the current list. Together with the
            // count check, this catches a list of the same length with different types.
            return recognitionItems.Select(x => x.LogatomeType).Except(_recognitionItems.Select(x => x.LogatomeType)).Any();
        }

        private bool HasUserReactionResultChanged(RecognitionUserReactionResult currentUserReactionResult)
        {
            // Compares the result with the one stored by the previous Update call.
            return _previousUserReactionResult != currentUserReactionResult;
        }
    }
}
