/*
 * Runs one recognition test sequence as a cycle driven by two timers. StartSequence resets the
 * counters and arms the answer timer, and each tick of that timer takes the next presentable item
 * and passes it to the base class through UpdatePlayingStimulus. StimulusPlayed is called once per
 * finished playback: it either schedules another repetition of the same logatome through the
 * logatome timer, or it restarts the reaction stopwatch. ReportUserReaction stores the answer on
 * the current item and re-arms the answer timer, which then advances to the next item; Replay
 * re-arms it to play the last stimulus again. The enumerator, counters, stopwatch and _isReplay
 * flag are shared by these steps and both timer handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
    public class RecognitionSequenceControllerService : SequenceControllerBase, IRecognitionSequenceControllerService
    {
        private readonly ILogService _logService;
        /// <summary>
        /// Spaces the repetitions of one stimulus. StimulusPlayed arms it with
        /// LogatomeToLogatomeDelay and its own tick disables it, so it fires once per arming. A
        /// DispatcherTimer raises Tick on the dispatcher of the thread that constructed it.
        /// </summary>
        private readonly DispatcherTimer _logatomeToLogatomeTimer = new DispatcherTimer(
            DispatcherPriority.Normal);

        /// <summary>
        /// Fires once per arming to present the next item, or to replay the last one when _isReplay
        /// is set. StartPlayingSequence, ReportUserReaction and Replay arm it.
        /// </summary>
        private readonly DispatcherTimer _answerToNextStimulusTimer = new DispatcherTimer(DispatcherPriority.Normal);

        private IRecognitionSequence _currentSequence;
        /// <summary>
        /// Position in CurrentSequence.RecognitionItems; its Current is the item that reactions are
        /// recorded on. It is null before StartPlayingSequence and after StopPlayingSequence.
        /// </summary>
        private IEnumerator<IRecognitionItem> _actualSequence;
        private bool _isTraining;
        private bool _isTrainingWithFeedback;
        private RecognitionUserReactionResult _currentUserReactionResult;
        /// <summary>
        /// Restarted when the sequence starts and after the last repetition of each stimulus has
        /// played, so the reaction time passed to SetUserReaction counts from the end of playback.
        /// </summary>
        private Stopwatch _stopwatch;
        /// <summary>
        /// Number of presentations of the current item: reset to 1 whenever the enumerator advances
        /// and raised by one on each Replay.
        /// </summary>
        private int _numberOfPresentations;
        private int _numberOfPresentationsAllowed;
        private bool _isReplay;
        private int _volumeLevelOffset;
        private long _logatomeToLogatomeDelay;
        private long _answerToNextOutputDelay;
        private int _numberOfStimuli;
        /// <summary>
        /// The public counter only takes the internal value when a reaction is reported. The
        /// internal counter counts every item the enumerator has passed, skipped ones included, so
        /// the current item's index is _stimulusCounterInternal - 1.
        /// </summary>
        private int _stimulusCounter;
        private int _stimulusCounterInternal;
        /// <summary>
        /// Set by the first answer-timer tick; until then ReportUserReaction and Replay return
        /// without doing anything. StopPlayingSequence and FinishSequence leave it set.
        /// </summary>
        private bool _hasSequenceStarted;

        /// <summary>
        /// Target repetitions per stimulus, compared with the repetitions finished so far; the
        /// finished count goes back to 0 on every answer-timer tick.
        /// </summary>
        private int _numberOfLogatomesPerStimulus;
        private int _numberOfLogatomesPerStimulusPlayed;
        private bool _isSequenceRunning;
        /// <summary>
        /// The last stimulus sent by Play; ReplayLogatome sends it again unchanged.
        /// </summary>
        private IStimulus _playedStimulus;

        public RecognitionSequenceControllerService([LogServiceName] ILogService logService)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _answerToNextStimulusTimer.IsEnabled = false;
            _answerToNextStimulusTimer.Tick += OnAnswerToNextStimulusTimerTick;
            _logatomeToLogatomeTimer.IsEnabled = false;
            _logatomeToLogatomeTimer.Tick += OnLogatomeToLogatomeTimerTick;
            _isSequenceRunning = false;
            _isTraining = false;
            _stimulusCounter = 0;
            _stimulusCounterInternal = 0;
        }

        #region Implementation of SequenceControllerBase

        public override void StartPlayingSequence()
        {
            _actualSequence = _currentSequence.RecognitionItems.GetEnumerator();
            _actualSequence.Reset();
            _hasSequenceStarted = false;
            _numberOfLogatomesPerStimulusPlayed = 0;
            // The first stimulus follows after AnswerToNextOutputDelay plus 2000 ms; for example,
            // 1500 gives 3500 ms. A new enumerator is taken on each start, so a restart begins
            // again at the first item.
            _answerToNextStimulusTimer.Interval =
                TimeSpan.FromMilliseconds(AnswerToNextOutputDelay + 2000);
            _answerToNextStimulusTimer.IsEnabled = true;
            _isReplay = false;
            _stopwatch = Stopwatch.StartNew();
            _logService.DebugFormat("Recognition: Start playing sequence.");
        }

        public override void StopPlayingSequence()
        {
            // Clears the state and both timers without calling FinishSequence on the sequence, and
            // clears the playing stimulus.
            _isSequenceRunning = false;
            _isTraining = false;
            _stimulusCounter = 0;
            _stimulusCounterInternal = 0;
            _answerToNextStimulusTimer.IsEnabled = false;
            _logatomeToLogatomeTimer.IsEnabled = false;
            // With the enumerator null, a later ReportUserReaction throws, because
            // _hasSequenceStarted stays true.
            _actualSequence = null;
            UpdatePlayingStimulus(null);
            _logService.DebugFormat("Recognition: Stop playing sequence.");
        }

        /// <summary>
        /// With NumberOfLogatomesPerStimulus = 3, the first two calls (played 1 and 2) arm the
        /// logatome timer, whose tick replays the same stimulus. The third call (played 3) restarts
        /// the reaction stopwatch and reports the stimulus as stopped. A target of 0 or 1 goes
        /// straight to the stopped branch.
        /// </summary>
        public override void StimulusPlayed()
        {
            // This switch is necessary for Recognition, because a per item number of presentations is possible to set
            // and for this reason we need this logatome to logatome internal counter, to handle this case:
            if (++_numberOfLogatomesPerStimulusPlayed < _numberOfLogatomesPerStimulus)
            {
                _logatomeToLogatomeTimer.Interval = TimeSpan.FromMilliseconds(LogatomeToLogatomeDelay);
                _logatomeToLogatomeTimer.IsEnabled = true;
            }
            else
            {
                _stopwatch = Stopwatch.StartNew();
                NotifyPlayingStimulusStatusChanged(StimulusPlayStatus.Stopped);
            }
            _logService.DebugFormat("Recognition: Stimulus played.");
        }

        #endregion

        /// <summary>
        /// Creates the recognition sequence info.
        /// </summary>
        /// <param name="recognition">The recognition.</param>
        public IRecognitionSequenceInfo CreateRecognitionSequenceInfo(IRecognition recognition)
        {
            return new RecognitionSequenceInfo(recognition);
        }

        /// <summary>
        /// Reports the user reaction.
        /// </summary>
        /// <param name="logatomeType">Type of the logatome.</param>
        public void ReportUserReaction(LogatomeType? logatomeType)
        {
            // A reaction that arrives before the first stimulus has been presented is ignored, not
            // rejected.
            if (!_hasSequenceStarted)
            {
                return;
            }
            if (_actualSequence == null)
            {
                throw new InvalidOperationException("Reporting user reaction is only possible while playing the sequence.");
            }
            // reset stimulus counter, maybe it was increased. The volume will be changed, so we need to start again.
            _stimulusCounter = _stimulusCounterInternal;
            IRecognitionItem currentItem = _actualSequence.Current;
            if (currentItem == null)
            {
                throw new InvalidOperationException("Reporting user reaction is only possible while a recognition item is presented to the user.");
            }
            // Records the answer together with the milliseconds since the last repetition ended
            // and the number of times the item was presented.
            currentItem.SetUserReaction(logatomeType, (int)_stopwatch.ElapsedMilliseconds, NumberOfPresentations);

            // The && short-circuits, so ConfirmActualItem is called for test items only. A
            // confirmation removes the later test items of the same logatome type from
            // presentation.
            if ((currentItem.IsTestItem) && _currentSequence.ConfirmActualItem(currentItem))
            {
                SetRemainingTestItemsNotToBePresented(currentItem);
            }

            // Schedules the next item; training with feedback adds 2000 ms, so a delay of 1500
            // becomes 3500 ms. Clearing _isReplay makes the tick present a new item instead of
            // repeating the last one.
            _answerToNextStimulusTimer.Interval =
                TimeSpan.FromMilliseconds(AnswerToNextOutputDelay +
                                          (_isTrainingWithFeedback ? 2000 : 0));
            _answerToNextStimulusTimer.IsEnabled = true;
            _isReplay = false;
            _logService.DebugFormat("Recognition: User reaction.");
        }

        #region Implementation of IRecognitionSequenceControllerService

        /// <summary>
        /// Gets or sets the current user reaction result.
        /// </summary>
        public RecognitionUserReactionResult CurrentUserReactionResult
        {
            get
            {
                return _currentUserReactionResult;
            }
            set
            {
                CurrentUserReactionResultChanged.ChangeAndNotify(ref _currentUserReactionResult, value, this);
            }
        }

        /// <summary>
        /// Occurs when [current user reaction result changed].
        /// </summary>
        public event EventHandler CurrentUserReactionResultChanged;

        /// <summary>
        /// Gets or sets the number of presentations.
        /// </summary>
        public int NumberOfPresentations
        {
            get { return _numberOfPresentations; }
            set { _numberOfPresentations = value; }
        }

        /// <summary>
        /// Gets or sets the number of presentations allowed.
        /// </summary>
        public int NumberOfPresentationsAllowed
        {
            get { return _numberOfPresentationsAllowed; }
            set { _numberOfPresentationsAllowed = value; }   
        }

        /// <summary>
        /// Gets the number of stimuli.
        /// </summary>
        public int NumberOfStimuli
        {
            get { return _numberOfStimuli; }
        }

        /// <summary>
        /// Gets the stimulus counter.
        /// </summary>
        public int StimulusCounter
        {
            get { return _stimulusCounter; }
        }

        /// <summary>
        /// Replays this instance.
        /// </summary>
        public void Replay()
        {
            if (!_hasSequenceStarted)
            {
                return;
            }
            // Counts one more presentation and re-arms the answer timer at half the normal delay,
            // using integer division (1501 ms gives 750 ms). The tick then sends the last stimulus
            // again through ReplayLogatome and restarts the repetition count.
            _numberOfPresentations += 1;
            var answerToNextOutputDelay = AnswerToNextOutputDelay / 2;
            _answerToNextStimulusTimer.Interval =
                TimeSpan.FromMilliseconds(answerToNextOutputDelay);
            _answerToNextStimulusTimer.IsEnabled = true;
            _isReplay = true;
            _logService.DebugFormat("Recognition: Replay stimulus.");
        }

        /// <summary>
        /// Gets or sets the volume level offset.
        /// </summary>
        public int VolumeLevelOffset
        {
            get { return _volumeLevelOffset; }
            set { _volumeLevelOffset = value; }
        }

        /// <summary>
        /// StimulusPlayed reads this to decide whether another repetition of the current stimulus
        /// is due.
        /// </summary>
        public int NumberOfLogatomesPerStimulus
        {
            get
            {
                return _numberOfLogatomesPerStimulus;
            }
            set
            {
                _numberOfLogatomesPerStimulus = value;
            }
        }

        public int NumberOfLogatomesPerStimulusPlayed
        {
            get
            {
                return _numberOfLogatomesPerStimulusPlayed;
            }
        }

        /// <summary>
        /// Gets or sets the logatome to logatome delay.
        /// </summary>
        public long LogatomeToLogatomeDelay
        {
            get { return _logatomeToLogatomeDelay; }
            set { _logatomeToLogatomeDelay = value; }
        }

        /// <summary>
        /// Gets or sets the answer to next output delay.
        /// </summary>
        public long AnswerToNextOutputDelay
        {
            get { return _answerToNextOutputDelay; }
            set { _answerToNextOutputDelay = value; }
        }

        /// <summary>
        /// Occurs when [current sequence changed].
        /// </summary>
        public event EventHandler CurrentSequenceChanged;

        /// <summary>
        /// Gets or sets the current sequence.
        /// </summary>
        public IRecognitionSequence CurrentSequence
        {
            get
            {
                return _currentSequence;
            }
            set
            {
                CurrentSequenceChanged.ChangeAndNotify(ref _currentSequence, value, this);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is training.
        /// </summary>
        public bool IsTraining
        {
            get { return _isTraining; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is training with feedback.
        /// </summary>
        public bool IsTrainingWithFeedback
        {
            get { return _isTrainingWithFeedback; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is sequence running.
        /// </summary>
        public bool IsSequenceRunning
        {
            get { return _isSequenceRunning; }
        }

        /// <summary>
        /// Starts the sequence.
        /// </summary>
        /// <param name="sequence">The sequence.</param>
        /// <param name="isTraining">if set to <c>true</c> [is training].</param>
        public void StartSequence(IRecognitionSequence sequence, bool isTraining)
        {
            _isSequenceRunning = true;
            _stimulusCounter = 0;
            _stimulusCounterInternal = 0;
            CurrentUserReactionResult = null;
            CurrentSequence = sequence;
            // Both training flags are taken from isTraining. The reaction result is cleared before
            // the new sequence is assigned and played.
            _isTrainingWithFeedback = isTraining;
            _isTraining = isTraining;
            StartPlayingSequence();
        }

        /// <summary>
        /// Finishes the current sequence.
        /// </summary>
        public void FinishSequence()
        {
            _isSequenceRunning = false;
            _isTraining = false;
            _stimulusCounter = 0;
            _stimulusCounterInternal = 0;
            CurrentUserReactionResult = null;
            _answerToNextStimulusTimer.IsEnabled = false;
            _logatomeToLogatomeTimer.IsEnabled = false;
            // The sequence's own FinishSequence runs before the enumerator is advanced below.
            _currentSequence.FinishSequence();
            IStimulus stimulus;
            // The result is discarded. The call only moves the enumerator on to the next
            // presentable item or to the end, which detaches the property handler from the item
            // that was current and refreshes CurrentUserReactionResult. The timers are already
            // off, so nothing is played.
            GetNextStimulus(out stimulus);
            _logService.DebugFormat("Recognition: Finish sequence.");
        }

        #endregion

        #region Private methods

        private void Play()
        {
            IStimulus stimulus;
            // When no presentable item remains, the playing stimulus is cleared instead.
            if (GetNextStimulus(out stimulus))
            {
                _logService.DebugFormat("Recognition: Update stimulus ({0}).", stimulus.VolumeLevel);
                _playedStimulus = stimulus;
                UpdatePlayingStimulus(stimulus);
                _logService.DebugFormat("Recognition: Start play stimulus.");
            }
            else
            {
                _logService.DebugFormat("Recognition: Update stimulus (empty).");
                UpdatePlayingStimulus(null);
                _logService.DebugFormat("Recognition: Stop play stimulus.");
            }
        }

        /// <summary>
        /// Returns false only when the enumerator is exhausted; items that are null or have no
        /// volume level are skipped.
        /// </summary>
        private bool GetNextStimulus(out IStimulus stimulus)
        {
            stimulus = null;
            bool result;

            do
            {
                result = MoveToNextRecognitionItem();
                if (result)
                {
                    // Recomputed on every advance, before the internal counter is increased.
                    _numberOfStimuli = GetNumberOfStimuli();
                    _stimulusCounterInternal += 1;
                    if ((_actualSequence.Current != null) && (_actualSequence.Current.VolumeLevel.HasValue))
                    {
                        // The offset is written into the item itself, so a level of 40 with an
                        // offset of 5 becomes 45. A second pass over the same items after a
                        // restart adds the offset again.
                        _actualSequence.Current.VolumeLevel = _actualSequence.Current.VolumeLevel + VolumeLevelOffset;
                        // The stimulus wraps the item that the sequence's GetNextItem returns for
                        // the current item. The loop condition reads the level and presentation
                        // flag of that wrapped item.
                        stimulus = new RecognitionLogatomeStimulus(_currentSequence, _actualSequence.Current);
                    }
                }
            } while ((result) && ((stimulus == null) || !stimulus.VolumeLevel.HasValue || !stimulus.IsToBePresented));

            return result;
        }

        /// <summary>
        /// Estimates the total: the item count minus the trailing items after the last test item
        /// still to be presented, but never less than the items already passed. With 10 items and
        /// the last presentable test item at index 6, range is 3 and the result is 7; if
        /// _stimulusCounterInternal is 9 at that point, 7 &lt;= 8 and 8 is returned. If no test
        /// item is presentable, range equals the count and is reset to 0, which gives the full
        /// count.
        /// </summary>
        private int GetNumberOfStimuli()
        {
            int count = _currentSequence.RecognitionItems.Count;
            int range = 0;
            for (int index = _currentSequence.RecognitionItems.Count - 1; index >= 0; index--)
            {
                if ((_currentSequence.RecognitionItems[index].IsTestItem) && (_currentSequence.RecognitionItems[index].IsToBePresented))
                {
                    break;
                }
                range++;
            }
            if (count - range <= 0)
            {
                range = 0;
            }
            if (count - range <= _stimulusCounterInternal - 1)
            {
                return _stimulusCounterInternal - 1;
            }
            return count - range;
        }

        /// <summary>
        /// Sets the remaining test items not to be presented.
        /// </summary>
        /// <param name="currentItem">The current item.</param>
        private void SetRemainingTestItemsNotToBePresented(IRecognitionItem currentItem)
        {
            // Starts at the end and stops at index _stimulusCounterInternal, the item after the
            // current one, so only later items are changed.
            for (int index = _currentSequence.RecognitionItems.Count - 1; index >= _stimulusCounterInternal; index--)
            {
                if ((_currentSequence.RecognitionItems[index].IsTestItem) && (_currentSequence.RecognitionItems[index].LogatomeType == currentItem.LogatomeType))
                {
                    _currentSequence.RecognitionItems[index].IsToBePresented = false;
                }
            }
        }

        /// <summary>
        /// Moves the PropertyChanged handler from the old item to the new one, so
        /// CurrentUserReactionResult follows only the item being presented; the direct call
        /// refreshes it once for the new item. NumberOfPresentations goes back to 1 even when the
        /// enumerator is null or exhausted.
        /// </summary>
        private bool MoveToNextRecognitionItem()
        {
            bool result = false;

            if (_actualSequence != null)
            {
                IRecognitionItem current = _actualSequence.Current;
                if (current != null)
                {
                    current.PropertyChanged -= OnRecognitionItemPropertyChanged;   
                }
                result = _actualSequence.MoveNext();
                current = _actualSequence.Current;
                if (current != null)
                {
                    current.PropertyChanged += OnRecognitionItemPropertyChanged;
                }

                OnRecognitionItemPropertyChanged(this, null);
            }

            _numberOfPresentations = 1;

            return result;
        }
        /// <summary>
        /// Pairs the expected and the given logatome type in the result, with the replay flag
        /// false. When there is no item or no reaction, the result is cleared.
        /// </summary>
        private void OnRecognitionItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var currentItem = _actualSequence.Current;
            if ((currentItem == null) || (currentItem.UserReaction == null))
            {
                CurrentUserReactionResult = null;
                return;
            }
            CurrentUserReactionResult = new RecognitionUserReactionResult(currentItem.LogatomeType, currentItem.UserReaction.LogatomeType, false);
        }

        /// <summary>
        /// Sends the stored stimulus again and sets a result with both types null and the replay
        /// flag true. Does nothing while the enumerator is null.
        /// </summary>
        private void ReplayLogatome()
        {
            if (_actualSequence != null)
            {
                var stimulus = _playedStimulus;
                CurrentUserReactionResult = new RecognitionUserReactionResult(null, null, true);
                UpdatePlayingStimulus(stimulus);
                _logService.DebugFormat("Recognition: Replay logatome.");
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Marks the sequence as started and resets the repetition count, so both a new item and a
        /// replay go through the full NumberOfLogatomesPerStimulus cycle.
        /// </summary>
        private void OnAnswerToNextStimulusTimerTick(object sender, EventArgs e)
        {
            _hasSequenceStarted = true;
            _answerToNextStimulusTimer.IsEnabled = false;
            _numberOfLogatomesPerStimulusPlayed = 0;
            if (_isReplay)
            {
                ReplayLogatome();
            }
            else
            {
                Play();
            }
        }

        /// <summary>
        /// Each repetition after the first sends the same stimulus again. Clearing _isReplay here
        /// means that the next answer-timer tick presents a new item.
        /// </summary>
        private void OnLogatomeToLogatomeTimerTick(object sender, EventArgs e)
        {
            _logatomeToLogatomeTimer.IsEnabled = false;
            ReplayLogatome();
            _isReplay = false;
        }

        #endregion

        /// <summary>
        /// A live view of a recognition item: every property reads the wrapped item at the time of
        /// the call, so later changes such as IsToBePresented = false show through.
        /// </summary>
        private class RecognitionLogatomeStimulus : IRecognitionLogatomeStimulus
        {
            private readonly IRecognitionItem _current;

            public RecognitionLogatomeStimulus(IRecognitionItem current)
            {
                _current = current;
            }

            public RecognitionLogatomeStimulus(IRecognitionSequence currentSequence, IRecognitionItem current)
            {
                _current = currentSequence.GetNextItem(current);
            }

            public int? VolumeLevel
            {
                get { return _current.VolumeLevel; }
            }

            public bool IsToBePresented
            {
                get { return _current.IsToBePresented; }
            }

            public LogatomeType LogatomeType
            {
                get { return _current.LogatomeType; }
            }

            public RecognitionVolumeLevelType LevelType
            {
                get { return _current.LevelType; }
            }
        }
    }
}
