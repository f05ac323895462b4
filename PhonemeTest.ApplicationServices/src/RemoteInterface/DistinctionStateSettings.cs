/*
 * Keeps the distinction state shown on the remote interface. This includes the answer buttons with
 * correct, wrong and pressed marks, a one-based index of the current item, overall correct and
 * wrong answer flags, and the sound, answer, repeat, training, sequence and progress values, plus
 * the engine stage as text. DistinctionStateService calls Update with the whole state on each
 * controller event and UpdateCurrentStage on stage events; both return whether anything was
 * reported as changed. Buttons are marked correct or wrong only when training feedback is on.
 */
#region Organize Usings

using System;
using System.Collections.Generic;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Library.Presentation.Common;

#endregion

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    /// <summary>
    /// Holds the current state of the Remote Interface Distinction related data 
    /// </summary>
    public class DistinctionStateSettings : ValidatableBase, IDistinctionStateSettings
    {
        private readonly ITranslationManager _translationManager;
        /// <summary>
        /// Cleared and refilled in place by Update and handed out as is by DistinctionItems.
        /// </summary>
        private readonly List<IRemoteInterfaceDistinctionItem> _distinctionItems;

        
        /// <summary>
        /// Result from the previous Update call, replaced on every call whether or not the list was
        /// rebuilt.
        /// </summary>
        private DistinctionUserReactionResult _previousUserReactionResult;

        public DistinctionStateSettings(ITranslationManager translationManager)
        {
            _translationManager = translationManager;
            _distinctionItems = new List<IRemoteInterfaceDistinctionItem>();
        }

        /// <summary>
        /// One-based: Update stores the passed index plus one.
        /// </summary>
        private int _actualItem;
        private bool _isSoundPlaying;
        private bool _isUserAnswerRequired;
        private int _progress;
        private bool _isTraining;
        private bool _isSequenceRunning;
        private bool _isCorrectAnswer;
        private bool _isWrongAnswer;
        private string _distinctionEngineStage;
        private bool _isRepeatEnabled;

        /// <summary>
        /// Method to update the DistinctionStateSettings properties used in the update of the Remote Interface view
        /// </summary>
        public bool Update(bool isSequenceRunning, bool isTraining, IList<DistinctionButtonType> distinctionItems, int actualItem, bool isSoundPlaying, bool isUserAnswerRequired, bool isRepeatEnabled, int progress, DistinctionUserReactionResult currentUserReactionResult, bool isTrainingWithFeedback)
        {
            bool areSettingsChanged = false;
            bool isCorrectAnswer = false;
            bool isWrongAnswer = false;
            // Rebuilds when the item count or the reaction result differs from the previous call.
            if (HasDistinctionItemCountChanged(distinctionItems) || HasUserReactionResultChanged(currentUserReactionResult))
            {
                _distinctionItems.Clear();
                // Falls back to Undefined when there is no result or no chosen value.
                DistinctionButtonType chosenItem = currentUserReactionResult != null && currentUserReactionResult.Chosen != null ? ((DistinctionButtonType)currentUserReactionResult.Chosen) : DistinctionButtonType.Undefined;
                foreach (DistinctionButtonType item in distinctionItems)
                {
                    // The expected button is flagged correct whenever feedback is on, even when a
                    // different one was chosen.
                    bool isCorrect = currentUserReactionResult != null && isTrainingWithFeedback != false && currentUserReactionResult.Expected == item;
                    // Wrong marks only the chosen button, and only when it differs from the
                    // expected one and feedback is on. Example with feedback: expected 1 and
                    // chosen 2 give item 1 correct and item 2 wrong. Without feedback, item 2 is
                    // only marked pressed.
                    bool isWrong = currentUserReactionResult != null && currentUserReactionResult.Expected != currentUserReactionResult.Chosen && isTrainingWithFeedback && currentUserReactionResult.Chosen == item;
                    // The pressed mark appears only where there is no feedback mark, so with
                    // feedback a right answer shows as correct, not pressed.
                    var distinctionItem = new RemoteInterfaceDistinctionItem
                        {
                            ItemType = item,
                            ItemTypeName = _translationManager.TranslateEnum(item, EnumTranslationType.Normal),
                            IsCorrect = isCorrect,
                            IsWrong = isWrong,
                            IsRemotePressed = !isCorrect && !isWrong && item == chosenItem
                        };
                    // Collected over all items. When the list is not rebuilt both stay false, so
                    // on that call IsCorrectAnswer and IsWrongAnswer are set back to false.
                    isCorrectAnswer |= distinctionItem.IsCorrect;
                    isWrongAnswer |= distinctionItem.IsWrong;

                    _distinctionItems.Add(distinctionItem);
                }
                areSettingsChanged = true;
                Notify("DistinctionItems");
            }
            // Stored after the check, so the next call compares against this result.
            _previousUserReactionResult = currentUserReactionResult;
            // Example: an index of 0 is shown as 1.
            areSettingsChanged |= ChangeAndNotify(ref _actualItem, actualItem + 1, "ActualItem");
            areSettingsChanged |= ChangeAndNotify(ref _isSoundPlaying, isSoundPlaying, "IsSoundPlaying");
            areSettingsChanged |= ChangeAndNotify(ref _isUserAnswerRequired, isUserAnswerRequired, "IsUserAnswerRequired");
            // A wrong answer also flags the expected item as correct, so the overall correct flag
            // needs no wrong item as well.
            areSettingsChanged |= ChangeAndNotify(ref _isCorrectAnswer, isCorrectAnswer && !isWrongAnswer, "IsCorrectAnswer");
            areSettingsChanged |= ChangeAndNotify(ref _isWrongAnswer, isWrongAnswer, "IsWrongAnswer");
            areSettingsChanged |= ChangeAndNotify(ref _progress, progress, "Progress");
            areSettingsChanged |= ChangeAndNotify(ref _isTraining, isTraining, "IsTraining");
            areSettingsChanged |= ChangeAndNotify(ref _isRepeatEnabled, isRepeatEnabled, "IsRepeatEnabled");
            areSettingsChanged |= ChangeAndNotify(ref _isSequenceRunning, isSequenceRunning, "IsSequenceRunning");
            UpdateIsValid(true);
            // True if the list was rebuilt or any ChangeAndNotify call reported a change.
            return areSettingsChanged;
        }

        /// <summary>
        /// Updates the current Workflow's stage.
        /// </summary>
        /// <param name="currentStage"></param>
        public bool UpdateCurrentStage(DistinctionEngineStage currentStage)
        {
            // The stage is stored unchanged as its enum name.
            return ChangeAndNotify(ref _distinctionEngineStage, currentStage.ToString(), "DistinctionEngineStage");
        }

        #region IDistinctionStateSettings implementation

        /// <summary>
        /// Gets the information needed to initialize and update the DistinctionItems ListView
        /// </summary>
        public IEnumerable<IRemoteInterfaceDistinctionItem> DistinctionItems
        {
            get
            {
                return _distinctionItems;
            }
        }

        /// <summary>
        /// Gets ActualItem
        /// </summary>
        public int ActualItem
        {
            get
            {
                return _actualItem;
            }
        }

        /// <summary>
        /// Gets IsSoundPlaying
        /// </summary>
        public bool IsSoundPlaying
        {
            get
            {
                return _isSoundPlaying;
            }
        }

        /// <summary>
        /// Gets IsUserAnswerRequired
        /// </summary>
        public bool IsUserAnswerRequired
        {
            get
            {
                return _isUserAnswerRequired;
            }
        }

        /// <summary>
        /// Gets IsCorrectAnswer
        /// </summary>
        public bool IsCorrectAnswer
        {
            get
            {
                return _isCorrectAnswer;
            }
        }

        /// <summary>
        /// Gets IsWrongAnswer
        /// </summary>
        public bool IsWrongAnswer
        {
            get
            {
                return _isWrongAnswer;
            }
        }

        /// <summary>
        /// Gets IsRepeatEnabled
        /// </summary>
        public bool IsRepeatEnabled
        {
            get
            {
                return _isRepeatEnabled;
            }
        }

        /// <summary>
        /// Gets Progress
        /// </summary>
        public int Progress
        {
            get
            {
                return _progress;
            }
        }

        /// <summary>
        /// Gets IsSequenceRunning
        /// </summary>
        public bool IsSequenceRunning
        {
            get
            {
                return _isSequenceRunning;
            }
        }

        /// <summary>
        /// Gets IsTraining
        /// </summary>
        public bool IsTraining
        {
            get
            {
                return _isTraining;
            }
        }

        /// <summary>
        /// Gets DistinctionEngineStage
        /// </summary>
        public string DistinctionEngineStage
        {
            get { return _distinctionEngineStage; }
        }

        #endregion

        #region private methods

        #region Settings update checks

        #region DistinctionItems Update Check

        private bool HasDistinctionItemCountChanged(IList<DistinctionButtonType> distinctionItems)
        {
            // Compares only the counts; distinctionItems must not be null.
            return (distinctionItems.Count != _distinctionItems.Count);
        }

        #endregion

        #region UserReactionResult Changed Check

        //Checks if a change occurred in the UserReactionResult
        private bool HasUserReactionResultChanged(DistinctionUserReactionResult currentUserReactionResult)
        {
            // A null result after a non-null one, or the reverse, counts as a change.
            return (_previousUserReactionResult != currentUserReactionResult);
        }
        #endregion
        
        #endregion
        #endregion

    }
}
