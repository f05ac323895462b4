using System.ComponentModel;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition
{
    /// <summary>
    /// A simple info class bundling several states that together describe the current status of the recognition workflow.
    /// </summary>
    /// <remarks>
    /// Because the handling of the details of this workflow is somewhat complex, the purpose of this class is to bundle the (implicit) information in one object.
    /// </remarks>
    public class RecognitionSequenceInfo : IRecognitionSequenceInfo, INotifyPropertyChanged
    {
        private readonly IRecognition _recognition;
        private bool                    _isStimulusPlaying;
        private bool                    _isUserReactionRequired;
        private RecognitionUserReactionResult _currentUserReaction;

        private bool _isCompletedShort;
        private bool _isCompletedExact;

        /// <summary>
        /// Initializes a new <see cref="RecognitionSequenceInfo"/> instance.
        /// </summary>
        /// <param name="recognition">An <see cref="IRecognition"/> object, providing the details of this recognition test run.</param>
        public RecognitionSequenceInfo(IRecognition recognition)
        {
            _recognition	= Guard.ArgumentNotNull(recognition, nameof(recognition));
        }

        /// <summary>
        /// Gets the <see cref="IRecognition"/> object providing the details of this recognition test run.
        /// </summary>
        public IRecognition Recognition
        {
            get { return _recognition; }
        }

        /// <summary>
        /// Gets the <see cref="RecognitionUserReactionResult"/> object to use when a user reaction was recorded.
        /// </summary>
        public RecognitionUserReactionResult CurrentUserReaction
        {
            get{ return _currentUserReaction;}
        }
    
        /// <summary>
        /// Gets a value indicating whether a stimulus logatom is currently playing.
        /// </summary>
        public bool IsStimulusPlaying
        {
            get { return _isStimulusPlaying; }
        }

        /// <summary>
        /// The getter always returns false and the setter ignores its value.
        /// </summary>
        public bool ShowPlayingIndicator { get { return false; } set { } }

        /// <summary>
        /// Gets a value indicating whether a user reaction is currently required.
        /// </summary>
        public bool IsUserReactionRequired
        {
            get { return _isUserReactionRequired; }
        }

        /// <summary>Gets a value indicating whether a short test has been completed or not.</summary>
        public bool IsCompletedShort { get { return _isCompletedShort; } }

        /// <summary>Gets a value indicating whether an exact/complete test has been completed or not.</summary>
        public bool IsCompletedExact { get { return _isCompletedExact; } }

        /// <summary>Updates reaction status indicators.</summary>
        public bool Update(bool isCompletedShort, bool isCompletedExact)
        {
            bool result;

            result = PropertyChanged.ChangeAndNotify(ref _isCompletedShort, isCompletedShort, this, nameof(IsCompletedShort));
            // The right-hand "|| result" keeps the first call from being skipped, so both flags
            // are always assigned and notified; the method returns true if either one changed.
            result = PropertyChanged.ChangeAndNotify(ref _isCompletedExact, isCompletedExact, this, nameof(IsCompletedExact)) || result;

            return result;
        }
        
        /// <summary>
        /// Updates the user reaction to the specified parameter.
        /// </summary>
        public bool UpdateUserReaction(RecognitionUserReactionResult userReactionResult)
        {
            // A null reaction clears the recorded answer, which UpdateIsStimulusPlaying relies on
            // when a new stimulus starts.
            var result = PropertyChanged.ChangeAndNotify(ref _currentUserReaction, userReactionResult, this, nameof(CurrentUserReaction));

            // These two names are raised unconditionally, even when the reaction did not change,
            // so bindings on those paths re-read the current reaction on every call.
            PropertyChanged.Notify(this, "TrainingSequence");
            PropertyChanged.Notify(this, "TestSequence");

            return result;
        }

        /// <summary>
        /// Sets the value indicating whether a stimulus is playing or not.
        /// </summary>
        public bool UpdateIsStimulusPlaying(bool isStimulusPlaying)
        {
            // Any call, whether it starts or stops playback, also marks a reaction as required and
            // clears the last answer.
            var result = PropertyChanged.ChangeAndNotify(ref _isStimulusPlaying, isStimulusPlaying, this, nameof(IsStimulusPlaying));
            // The required flag is always set to true here, whatever the value passed in; clearing
            // it takes a separate call to UpdateIsUserReactionRequired.
            result = PropertyChanged.ChangeAndNotify(ref _isUserReactionRequired, true, this, nameof(IsUserReactionRequired)) || result;
            // The result is true if any of the three updates changed a value.
            result = UpdateUserReaction(null) || result;
            return result;
        }

        /// <summary>
        /// Sets value indicating whether user reaction is currently required or not.
        /// </summary>
        public bool UpdateIsUserReactionRequired(bool isUserReactionRequired)
        {
            return PropertyChanged.ChangeAndNotify(ref _isUserReactionRequired, isUserReactionRequired, this, nameof(IsUserReactionRequired));
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
