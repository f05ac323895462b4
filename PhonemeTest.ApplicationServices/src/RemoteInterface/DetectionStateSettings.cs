/*
 * Keeps the detection state shown on the remote interface: a list of button items built from the
 * button types and the latest user reaction, plus flags for sound, required answer, repeat and
 * sequence running, the progress value and the engine stage as text. A caller passes the whole
 * current state to Update and the stage on its own to UpdateCurrentStage. Each value is set
 * through ChangeAndNotify or Notify from the base class, and both methods return whether anything
 * was reported as changed. The item list and the last stored reaction result are shared between
 * Update and its two private checks.
 */
#region Organize Usings

using System;
using System.Collections.Generic;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Library.Presentation.Common;

#endregion

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    /// <summary>
    /// Holds the current state of the Remote Interface Detection related data 
    /// </summary>
    public class DetectionStateSettings : ValidatableBase, IDetectionStateSettings
    {
        private readonly ITranslationManager _translationManager;
        /// <summary>
        /// Cleared and refilled in place by Update and handed out as is by DetectionItems, so
        /// readers keep the same list instance across updates.
        /// </summary>
        private readonly List<IRemoteInterfaceDetectionItem> _detectionItems;

        
        /// <summary>
        /// Reaction result the item list was last built from. It is only assigned inside the
        /// rebuild branch of Update, so a change that is skipped there still counts as a change on
        /// the next call.
        /// </summary>
        private DetectionUserReactionResult _previousUserReactionResult;
        

        public DetectionStateSettings(ITranslationManager translationManager)
        {
            _translationManager = translationManager;
            _detectionItems = new List<IRemoteInterfaceDetectionItem>();
        }

        private bool _isSoundPlaying;
        private bool _isUserAnswerRequired;
        private int _progress;
        private bool _isSequenceRunning;
        private string _detectionEngineStage;
        private bool _isRepeatEnabled;

        /// <summary>
        /// Method to update the DetectionStateSettings properties used in the update of the Remote Interface view
        /// </summary>
        public bool Update(bool isSequenceRunning,IList<DetectionButtonType> detectionItems, bool isSoundPlaying, bool isUserAnswerRequired, bool isRepeatEnabled, int progress, DetectionUserReactionResult currentUserReactionResult)
        {

            bool areSettingsChanged = false;
            
            // Rebuilds when the button count differs, or when the reaction result differs and
            // either sound is playing or no result has been stored yet. Example: a new result that
            // arrives while isSoundPlaying is false and a result is already held leaves the list
            // untouched until a call with sound playing or a different count.
            if (HasDetectionItemCountChanged(detectionItems) || (HasUserReactionResultChanged(currentUserReactionResult) && 
                (isSoundPlaying || _previousUserReactionResult == null)))
            {
                _previousUserReactionResult = currentUserReactionResult;
                _detectionItems.Clear();
                // Maps the result to the button to mark: null gives Undefined and a replay gives
                // Repeat; otherwise IsDetected picks Detected or NotDetected. Replay is checked
                // first, so a replay marks Repeat whatever IsDetected says.
                DetectionButtonType detectedItem = currentUserReactionResult == null ? DetectionButtonType.Undefined : currentUserReactionResult.IsReplay ? DetectionButtonType.Repeat : currentUserReactionResult.IsDetected ? DetectionButtonType.Detected : DetectionButtonType.NotDetected;
                foreach (DetectionButtonType item in detectionItems)
                {
                    // IsRemotePressed is set only on buttons whose type equals the mapped result.
                    var detectionItem = new RemoteInterfaceDetectionItem
                        {
                            DetectionButton = item,
                            DetectionButtonTypeName = _translationManager.TranslateEnum(item, EnumTranslationType.Normal),
                            IsRemotePressed = item == detectedItem
                        };
                    _detectionItems.Add(detectionItem);
                }
                areSettingsChanged = true;
                // Raised by hand because the list is changed in place and its reference stays the
                // same.
                Notify("DetectionItems");
            }

            // Each result is ORed in, so Update returns true when the list was rebuilt or any
            // ChangeAndNotify call reports a change; every call still runs, because |= on bool
            // does not short-circuit.
            areSettingsChanged |= ChangeAndNotify(ref _isSoundPlaying, isSoundPlaying, "IsSoundPlaying");
            areSettingsChanged |= ChangeAndNotify(ref _isUserAnswerRequired, isUserAnswerRequired, "IsUserAnswerRequired");
            areSettingsChanged |= ChangeAndNotify(ref _isRepeatEnabled, isRepeatEnabled, "IsRepeatEnabled");
            areSettingsChanged |= ChangeAndNotify(ref _progress, progress, "Progress");
            areSettingsChanged |= ChangeAndNotify(ref _isSequenceRunning, isSequenceRunning, "IsSequenceRunning");
            // Marks the settings valid after every Update, whether or not anything changed.
            UpdateIsValid(true);

            return areSettingsChanged;
        }

        /// <summary>
        /// Updates the current Workflow's stage.
        /// </summary>
        /// <param name="currentStage"></param>
        public bool UpdateCurrentStage(DetectionEngineStage currentStage)
        {
            DetectionEngineStage stage = currentStage;
            // Completed is reported as TestCompleted, so the string from DetectionEngineStage
            // never reads Completed.
            if (currentStage == Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine.DetectionEngineStage.Completed)
            {
                stage = Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine.DetectionEngineStage.TestCompleted;
            }

            // Stored as the enum name; the return value is whatever ChangeAndNotify reports.
            return ChangeAndNotify(ref _detectionEngineStage, stage.ToString(),"DetectionEngineStage");
        }

        #region IDetectionStateSettings implementation

        /// <summary>
        /// Gets the information needed to initialize and update the DetectionItems ListView
        /// </summary>
        public IEnumerable<IRemoteInterfaceDetectionItem> DetectionItems
        {
            get
            {
                return _detectionItems;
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
        /// Gets DetectionEngineStage
        /// </summary>
        public string DetectionEngineStage
        {
            get { return _detectionEngineStage; }
        }

        #endregion

        #region private methods

        #region Settings update checks

        #region DetectionItems Update Check
        
        private bool HasDetectionItemCountChanged(IList<DetectionButtonType> detectionItems)
        {
            // Compares only the counts, so the same number of different button types does not
            // trigger a rebuild by itself. detectionItems must not be null.
            return (detectionItems.Count != _detectionItems.Count);
        }

        #endregion

        #region UserReactionResult Changed Check

        //Checks if a change occurred in the UserReactionResult
        private bool HasUserReactionResultChanged(DetectionUserReactionResult currentUserReactionResult)
        {
            // Uses the != operator of DetectionUserReactionResult; a null result after a non-null
            // one counts as a change.
            return (_previousUserReactionResult != currentUserReactionResult);
        }
        #endregion
        
        #endregion
        #endregion

    }
}
