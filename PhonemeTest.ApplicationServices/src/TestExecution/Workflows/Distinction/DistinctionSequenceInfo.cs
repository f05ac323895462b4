namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction
{
    using System.Collections.Generic;
    using System.ComponentModel;

    using Norlebex.Core;
    using Norlebex.PhonemeTest.Domain;
    using Norlebex.PhonemeTest.Domain.Execution.Distinction;

    /// <summary>
    /// Represents information about the current state of the distinction test.
    /// </summary>
    public class DistinctionSequenceInfo : IDistinctionSequenceInfo
    {
        private readonly IDistinctionSequence _distinctionSequence;
        private bool _isStimulusPlaying;
        private int _correctPercent;
        private int _stimulusCounter;
        private int _numberOfTestItems;
        private DistinctionUserReactionResult _currentUserReaction;
        private bool _isUserReactionRequired;

        /// <summary>
        /// Initializes a new instance of the <see cref="DistinctionSequenceInfo" /> class.
        /// </summary>
        /// <param name="distinctionSequence">The distinction sequence.</param>
        public DistinctionSequenceInfo(IDistinctionSequence distinctionSequence)
        {
            // A null sequence is rejected, because every item list and phoneme is read from it.
            Guard.ArgumentNotNull(distinctionSequence, "distinctionSequence");

            this._distinctionSequence = distinctionSequence;

            // Computes the starting score, so CorrectPercent holds a value before any answer; this
            // also sets StimulusCounter to 0.
            this.UpdateTestResults();
        }

        /// <summary>
        /// Gets the carrier phoneme.
        /// </summary>
        /// <value>The carrier phoneme.</value>
        public PhonemeType CarrierPhoneme
        {
            get { return this._distinctionSequence.CarrierPhoneme; }
        }

        /// <summary>
        /// Gets the test phoneme.
        /// </summary>
        /// <value>The test phoneme.</value>
        public PhonemeType TestPhoneme
        {
            get { return this._distinctionSequence.TestPhoneme; }
        }

        /// <summary>
        /// Gets the training items.
        /// </summary>
        /// <value>The training items.</value>
        public IEnumerable<IDistinctionItem> TrainingItems
        {
            get { return this._distinctionSequence.Training.Items; }
        }

        /// <summary>
        /// Gets the test items.
        /// </summary>
        /// <value>The test items.</value>
        public IEnumerable<IDistinctionItem> TestItems
        {
            get { return this._distinctionSequence.Test.Items; }
        }

        /// <summary>
        /// Gets or sets the number of test items.
        /// </summary>
        /// <value>The number of test items.</value>
        public int NumberOfTestItems
        {
            get { return this._numberOfTestItems; }
            // Set from outside; the screen is told about each change.
            set { this.PropertyChanged.ChangeAndNotify(ref this._numberOfTestItems, value, this, "NumberOfTestItems"); }
        }

        /// <summary>
        /// Gets the stimulus counter.
        /// </summary>
        /// <value>The stimulus counter.</value>
        public int StimulusCounter
        {
            get { return this._stimulusCounter; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is stimulus playing.
        /// </summary>
        /// <value><c>true</c> if this instance is stimulus playing; otherwise, <c>false</c>.</value>
        public bool IsStimulusPlaying
        {
            get { return this._isStimulusPlaying; }
        }

        /// <summary>
        /// Gets a value indicating whether to [show playing indicator].
        /// </summary>
        /// <value><c>true</c> if [show playing indicator]; otherwise, <c>false</c>.</value>
        public bool ShowPlayingIndicator
        {
            // Always false, and any assigned value is discarded.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is user reaction required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is user reaction required; otherwise, <c>false</c>.
        /// </value>
        public bool IsUserReactionRequired
        {
            get { return this._isUserReactionRequired; }    
        }

        /// <summary>
        /// Gets a value indicating whether this instance is completed.
        /// </summary>
        public bool IsCompleted
        {
            get { return this._distinctionSequence.IsCompleted; }
        }

        /// <summary>
        /// Gets the correct percent.
        /// </summary>
        public int CorrectPercent
        {
            get { return this._correctPercent; }
            private set { this.PropertyChanged.ChangeAndNotify(ref this._correctPercent, value, this, "CorrectPercent"); }
        }

        /// <summary>
        /// Gets the current user reaction.
        /// </summary>
        /// <value>The current user reaction.</value>
        public DistinctionUserReactionResult CurrentUserReaction
        {
            get { return this._currentUserReaction; }
        }

        /// <summary>
        /// Gets the correct percent decimal value.
        /// </summary>
        /// <value>The correct percent decimal.</value>
        public double CorrectPercentDecimal
        {
            // Converts the whole-number percentage to a fraction, e.g. 75 becomes 0.75 and 66
            // becomes 0.66.
            get { return this._correctPercent / 100.0; }
        }

        #region Public methods

        /// <summary>
        /// Updates the user reaction.
        /// </summary>
        /// <param name="userReactionResult">The user reaction result.</param>
        /// <returns>Value indicating whether the user reaction has changed.</returns>
        public bool UpdateUserReaction(DistinctionUserReactionResult userReactionResult)
        {
            // Passing null clears the current reaction.
            bool hasDataChanged = this.PropertyChanged.ChangeAndNotify(ref this._currentUserReaction, userReactionResult, this,
               "CurrentUserReaction");

            // TrainingSequence and TestSequence are always announced, even when the reaction is
            // unchanged, so bound views re-read the item lists.
            this.PropertyChanged.Notify(this, "TrainingSequence");
            this.PropertyChanged.Notify(this, "TestSequence");

            return hasDataChanged;
        }

        /// <summary>
        /// Updates the is stimulus playing.
        /// </summary>
        /// <param name="isStimulusPlaying">if set to <c>true</c> [is stimulus playing].</param>
        /// <returns>Value indicating whether data has changed.</returns>
        public bool UpdateIsStimulusPlaying(bool isStimulusPlaying)
        {
            bool hasDataChanged = this.PropertyChanged.ChangeAndNotify(ref this._isStimulusPlaying, isStimulusPlaying, this, "IsStimulusPlaying");

            // The counter goes up only when playback starts, e.g. 2 becomes 3 for true and stays 2
            // for false.
            int newStimulusCounter = isStimulusPlaying ? this._stimulusCounter + 1 : this._stimulusCounter;
            // The change call comes before the OR so it always runs; putting hasDataChanged first
            // would skip it once a change had been seen.
            hasDataChanged = this.PropertyChanged.ChangeAndNotify(ref this._stimulusCounter, newStimulusCounter, this,
                  "StimulusCounter") || hasDataChanged;

            // Any playback update clears the current reaction, so an answer never carries over to
            // the next stimulus.
            hasDataChanged = this.UpdateUserReaction(null) || hasDataChanged;

            return hasDataChanged;
        }

        /// <summary>
        /// Updates the is user reaction required.
        /// </summary>
        /// <param name="isUserReactionRequired">if set to <c>true</c> [is user reaction required].</param>
        /// <returns>Value indicating whether data has changed.</returns>
        public bool UpdateIsUserReactionRequired(bool isUserReactionRequired)
        {
            return this.PropertyChanged.ChangeAndNotify(ref this._isUserReactionRequired, isUserReactionRequired,
                this, "IsUserReactionRequired");
        }

        /// <summary>
        /// Updates the test results.
        /// </summary>
        public void UpdateTestResults()
        {
            // Only the Test list is scored; training items never affect the percentage.
            int numberOfSequencesLeftToTest = 0;
            int numberOfCorrectAnswers = 0;

            foreach (var distinctionItem in this._distinctionSequence.Test.Items)
            {
                // Entries of any other item type in the Test list are neither counted nor left to
                // test.
                if (distinctionItem.ItemType == DistinctionItemType.TestStimulus)
                {
                    // An item counts toward the percentage as soon as it has any reaction; items
                    // without one count as still to test.
                    if (distinctionItem.UserReaction != null)
                    {
                        numberOfCorrectAnswers++;
                    }
                    else
                    {
                        numberOfSequencesLeftToTest++;
                    }
                }
            }

            // Integer division truncates, e.g. 2 answered and 1 left gives 200 / 3 = 66; an empty
            // test gives 0 rather than dividing by zero.
            this.CorrectPercent = (numberOfCorrectAnswers + numberOfSequencesLeftToTest) > 0 ? numberOfCorrectAnswers * 100 / (numberOfCorrectAnswers + numberOfSequencesLeftToTest) : 0;

            // Recomputing results always resets the stimulus counter to 0.
            this.PropertyChanged.ChangeAndNotify(ref this._stimulusCounter, 0, this, "StimulusCounter");
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
