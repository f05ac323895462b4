/*
 * Holds the observable state of one detection run: the detection, whether a stimulus is playing,
 * whether a user reaction is required, the latest reaction, completion and a playing-indicator
 * flag. Changes arrive through the Update methods or the two setters, and each change raises
 * PropertyChanged so bound views can refresh. The Update methods return the bool that
 * ChangeAndNotify reports, combined across calls where a method makes several.
 */
using System.ComponentModel;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Execution.Detection;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection
{
    public class DetectionSequenceInfo : IDetectionSequenceInfo
    {
        private readonly IDetection _detection;
        private bool _isStimulusPlaying;
        private bool _isUserReactionRequired;
        private DetectionUserReactionResult _currentUserReaction;
        private bool _isCompleted;
        private bool _showPlayingIndicator;

        public DetectionSequenceInfo(IDetection detection)
        {
            _detection = Guard.ArgumentNotNull(detection, "detection");
        }

        public IDetection Detection
        {
            get { return _detection; }
        }

        public DetectionUserReactionResult CurrentUserReaction
        {
            get { return _currentUserReaction; }
        }

        public bool IsStimulusPlaying
        {
            get { return _isStimulusPlaying; }
        }

        public bool ShowPlayingIndicator
        {
            get
            {
                return _showPlayingIndicator;
            }
            // Unlike the Update methods, both setters raise the notification on every assignment,
            // even when the value is unchanged.
            set
            {
                _showPlayingIndicator = value;
                PropertyChanged.Notify(this, "ShowPlayingIndicator");
            }
        }
        public bool IsUserReactionRequired
        {
            get
            {
                return _isUserReactionRequired;        
            }
            set
            {
                _isUserReactionRequired = value;
                PropertyChanged.Notify(this, "IsUserReactionRequired");    
            }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
        }


        public bool Update(bool isCompleted)
        {
            return PropertyChanged.ChangeAndNotify(ref _isCompleted, isCompleted, this, "IsCompleted");
        }

        /// <summary>
        /// Notifications named TrainingSequence and TestSequence are raised on every call, whether
        /// or not the reaction changed, and only the result of the reaction change is returned.
        /// </summary>
        public bool UpdateUserReaction(DetectionUserReactionResult userReactionResult)
        {
            var toReturn = PropertyChanged.ChangeAndNotify(ref _currentUserReaction, userReactionResult, this, "CurrentUserReaction");
            PropertyChanged.Notify(this, "TrainingSequence");
            PropertyChanged.Notify(this, "TestSequence");
            return toReturn;
        }

        /// <summary>
        /// Starting or stopping a stimulus also forces IsUserReactionRequired to true, whatever the
        /// argument, and clears the reaction to null. Each call sits left of ||, so all three run
        /// and notify, and the result is true if any of them reported true.
        /// </summary>
        public bool UpdateIsStimulusPlaying(bool isStimulusPlaying)
        {
            var toReturn = PropertyChanged.ChangeAndNotify(ref _isStimulusPlaying, isStimulusPlaying, this, "IsStimulusPlaying");
            toReturn = PropertyChanged.ChangeAndNotify(ref _isUserReactionRequired, true, this, "IsUserReactionRequired") || toReturn;
            toReturn = this.UpdateUserReaction(null) || toReturn;
            return toReturn;
        }

        public bool UpdateIsUserReactionRequired(bool isUserReactionRequired)
        {
            return PropertyChanged.ChangeAndNotify(ref _isUserReactionRequired, isUserReactionRequired, this, "IsUserReactionRequired");
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
