/*
 * Presents distinction stimuli in timed blocks and checks each block's single button answer
 * against the position of the item that is the test stimulus. A play timer calls Play, which
 * advances one enumerator over the sequence and passes the item to UpdatePlayingStimulus. The
 * caller reports back through StimulusPlayed, which schedules the next item or, at the end of a
 * block, starts a reaction stopwatch and raises PlayingBlockFinished. ReportUserReaction then
 * walks a second enumerator over the same block to find the correct position and record the
 * reaction time. It then either shows the result through a comment timer or moves straight on.
 * StartSequence must run before these calls, since they depend on the enumerators it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
    public class DistinctionSequenceControllerService : SequenceControllerBase, IDistinctionSequenceControllerService
    {
        /// <summary>
        /// Wraps the current item for UpdatePlayingStimulus and reads through to it on each access,
        /// so a volume written into the item later is seen here. IsToBePresented throws, so
        /// consumers must not read it.
        /// </summary>
        private class DistinctionPhonemeStimulus : IDistinctionPhonemeStimulus
        {
            private readonly IDistinctionItem _current;

            public DistinctionPhonemeStimulus(IDistinctionItem current)
            {
                _current = current;
            }

            public int? VolumeLevel
            {
                get { return _current.VolumeLevel; }
            }

            public bool IsToBePresented
            {
                get { throw new NotSupportedException(); }
            }

            public PhonemeType PhonemeType
            {
                get { return _current.Phoneme; }
            }
            
            public DistinctionItemType ItemType
            {
                get { return _current.ItemType; }
            }
        }

        private readonly ILogService _logService;

        /// <summary>
        /// Set by StartSequence; each start or continue takes fresh enumerators from it.
        /// </summary>
        private IEnumerable<IDistinctionItem> _currentSequence;

        /// <summary>
        /// Advanced one item per Play call; RepeatBlock rewinds it.
        /// </summary>
        private IEnumerator<IDistinctionItem> _playingSequence;

        /// <summary>
        /// Advanced a whole block at a time in ReportUserReaction and drained in Play on fast
        /// abort, so it trails the playing enumerator by the block that is awaiting an answer.
        /// </summary>
        private IEnumerator<IDistinctionItem> _resultsSequence;

        private bool _isTraining;

        private DistinctionUserReactionResult _currentUserReactionResult;

        private readonly DispatcherTimer _playTimer = new DispatcherTimer(DispatcherPriority.Normal);

        /// <summary>
        /// Times the answer: started when a block finishes playing and stopped when the answer is
        /// reported. ResumeSequence reads whether it is running to tell if an answer is awaited.
        /// </summary>
        private Stopwatch _stopwatch;

        private int _volumeLevelOffset;

        private long _outputToNextOutputDelay;

        private long _answerToNextOutputDelay;

        private int _numberOfStimuliPerBlock;
        
        private int _numberOfCorrectAnswersForFastAbort;

        private int _difficultyLevel;

        private int _numberOfStimuliPlayedInBlock;

        /// <summary>
        /// Count of consecutive correct answers; a wrong answer resets it to zero, and Play
        /// compares it with NumberOfCorrectAnswersForFastAbort.
        /// </summary>
        private int _numberOfCorrectAnswersInSequence;
    
        private readonly DispatcherTimer _commentTimer = new DispatcherTimer(DispatcherPriority.Normal);
        
        /// <summary>
        /// Test block total used for the progress ranges and for fast abort; a follow-up sequence
        /// adds its blocks to it once.
        /// </summary>
        private int _numberOfTestBlocks;
        private int _numberOfTrainingBlocks;

        private ObservableCollection<int> _progressBarMinimum;
        private ObservableCollection<int> _progressBarMaximum;

        /// <summary>
        /// Public counter, copied from _blocksCounterInternal only when an answer is reported or a
        /// fast abort happens, so it does not move while a block waits for its answer.
        /// </summary>
        private int _blocksCounter;
        /// <summary>
        /// Advanced as soon as a block finishes playing; RepeatBlock steps it back.
        /// </summary>
        private int _blocksCounterInternal;
        /// <summary>
        /// Start value for test sequences, set in CreateDistinctionSequenceInfo: zero, or the start
        /// sequence's block count when that sequence is already completed.
        /// </summary>
        private int _blocksCounterInitializer;
        /// <summary>
        /// Internal block counter value at which the current enumerators started.
        /// </summary>
        private int _sequenceStartBlock;

        private bool _isPaused;

        /// <summary>
        /// Set when a pause interrupts the comment timer, so ResumeSequence restarts that timer
        /// rather than the play timer.
        /// </summary>
        private bool _isCommentPending;

        private bool _isTrainingWithFeedback;

        private bool _isSequenceRunning;
        private int _numberOfPresentationsAllowed;
        private int _numberOfPresentations;

        /// <summary>
        /// Keeps a follow-up sequence's test blocks from being added to _numberOfTestBlocks more
        /// than once.
        /// </summary>
        private bool _isFollowUpSeqCounted;

        public event EventHandler CurrentUserReactionResultChanged;

        public event EventHandler CurrentSequenceChanged;

        public DistinctionSequenceControllerService([LogServiceName] ILogService logService)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");

            _playTimer.IsEnabled = false;
            _playTimer.Tick += OnPlayTimerTick;

            _commentTimer.IsEnabled = false;
            _commentTimer.Tick += OnCommentTimerTick;

            _isSequenceRunning = false;
            _isTraining = false;

            _blocksCounter = 0;
            _blocksCounterInternal = 0;
        }

        #region ISequenceController Members

        public override void StartPlayingSequence()
        {
            // Training always counts blocks from zero; a test sequence starts at
            // _blocksCounterInitializer.
            if (_isTraining)
            {
                _blocksCounter = 0;
                _blocksCounterInternal = 0;
            }
            else
            {
                _blocksCounter = _blocksCounterInitializer;
                _blocksCounterInternal = _blocksCounterInitializer;
            }
            _sequenceStartBlock = _blocksCounterInternal;

            CurrentUserReactionResult = null;

            _numberOfCorrectAnswersInSequence = 0;
            _numberOfPresentations = 1;

            // Both enumerators begin at the first item, and RepeatBlock relies on Reset rewinding
            // the playing one.
            _playingSequence = _currentSequence.GetEnumerator();
            _playingSequence.Reset();

            _resultsSequence = _currentSequence.GetEnumerator();
            _resultsSequence.Reset();

            // Created stopped, so ResumeSequence sees no answer pending and restarts playback.
            _stopwatch = Stopwatch.StartNew();
            _stopwatch.Stop();

            // The first item follows after twice the answer delay.
            _playTimer.Interval = TimeSpan.FromMilliseconds(AnswerToNextOutputDelay * 2);
            _playTimer.IsEnabled = true;
         
            _numberOfStimuliPlayedInBlock = 0;

            _isPaused = false;

            _logService.DebugFormat("Distinction: Start playing sequence.");
        }

        /// <summary>
        /// Stops both timers, drops a pending comment and nulls the enumerators, after which
        /// ReportUserReaction throws until a sequence is started again.
        /// </summary>
        public override void StopPlayingSequence()
        {
            _isSequenceRunning = false;
            _isTraining = false;
           
            CurrentUserReactionResult = null;

            _playTimer.IsEnabled = false;
            _commentTimer.IsEnabled = false;
            _isCommentPending = false;

            _playingSequence = null;
            _resultsSequence = null;

            UpdatePlayingStimulus(null);

            _logService.DebugFormat("Distinction: Stop playing sequence.");
        }

        public override void StimulusPlayed()
        {
            NotifyPlayingStimulusStatusChanged(StimulusPlayStatus.Stopped);

            _numberOfStimuliPlayedInBlock++;

            // Within a block the next item follows after OutputToNextOutputDelay unless paused, in
            // which case ResumeSequence restarts the timer. With 3 items per block, the calls
            // after the first and second items schedule the next one and the third call ends the
            // block.
            if (_numberOfStimuliPlayedInBlock < _numberOfStimuliPerBlock)
            {
                if (!_isPaused)
                {
                    _playTimer.Interval = TimeSpan.FromMilliseconds(OutputToNextOutputDelay);
                    _playTimer.IsEnabled = true;
                }
            }
            else
            {
                // The block is complete: answer timing starts now, and the internal counter moves
                // on before listeners are told.
                _stopwatch = Stopwatch.StartNew();

                _blocksCounterInternal++;

                PlayingBlockFinished.Notify(this);
            }

            _logService.DebugFormat("Distinction: Stimulus played.");
        }

        public IDistinctionSequenceInfo CreateDistinctionSequenceInfo(IDistinctionSequence distinctionSequence)
        {
            // Block counts use integer division, so leftover items don't form a block: 10 training
            // items in blocks of 3 give 3 blocks.
            _numberOfTrainingBlocks = distinctionSequence.Training.Items.Count / distinctionSequence.NumberOfStimuliPerBlock;
            var testBlockNumber = distinctionSequence.Test.Items.Count / distinctionSequence.NumberOfStimuliPerBlock;

            // A start sequence resets the test total, and if already completed, counting begins
            // after its blocks, e.g. 12 items in blocks of 3 start the counter at 4. A follow-up
            // adds its blocks only the first time, giving 4 + 4 = 8.
            if (distinctionSequence.IsStartSequence)
            {
                _blocksCounterInitializer = 0;
                _isFollowUpSeqCounted = false;
                _numberOfTestBlocks = testBlockNumber;
                if (distinctionSequence.IsCompleted)
                {
                    _blocksCounterInitializer = testBlockNumber;
                }
            }
            else
            {
                _numberOfTestBlocks += _isFollowUpSeqCounted ? 0 : testBlockNumber;
                _isFollowUpSeqCounted = true;
            }

            return new DistinctionSequenceInfo(distinctionSequence);
        }

        public void ReportUserReaction(DistinctionButtonType itemType)
        {
            if (_resultsSequence == null)
            {
                throw new InvalidOperationException("Reporting user reaction is only possible while playing the sequence.");
            }

            _stopwatch.Stop();

            // The public counter catches up with the block that just finished playing.
            _blocksCounter = _blocksCounterInternal;

            var correctItemType = DistinctionButtonType.Undefined;

            // Button i stands for position i in the block. If only the item at index 1 is a test
            // stimulus, the correct button is (DistinctionButtonType)1; if several are, the last
            // wins; if none is, it stays Undefined. The reaction time is stored only on the item
            // at the pressed button's position, and the enumerator moves one whole block either
            // way.
            for (var i = 0; i < NumberOfStimuliPerBlock; i++)
            {
                _resultsSequence.MoveNext();

                if (_resultsSequence.Current != null)
                {
                    if (_resultsSequence.Current.ItemType == DistinctionItemType.TestStimulus)
                    {
                        correctItemType = (DistinctionButtonType)i;
                    }

                    if (itemType == (DistinctionButtonType)i)
                    {
                        if (_resultsSequence.Current != null)
                        {
                            _resultsSequence.Current.SetUserReaction((int)_stopwatch.ElapsedMilliseconds);
                        }
                    }
                }
            }

            // Only a match extends the streak; any other answer resets it.
            if (correctItemType == itemType)
            {
                _numberOfCorrectAnswersInSequence++;
            }
            else
            {
                _numberOfCorrectAnswersInSequence = 0;
            }

            // The next block starts as a first presentation, so Play applies the volume offset to
            // its items.
            _numberOfPresentations = 1;

            // While the playing enumerator still has a current item, the result is shown and the
            // comment timer starts the next block. In training with feedback it waits four times
            // the answer delay, e.g. 500 ms becomes 2000 ms. Otherwise Play is scheduled directly
            // and no result is shown.
            if (_playingSequence != null && _playingSequence.Current != null)
            {
                CurrentUserReactionResult = new DistinctionUserReactionResult(correctItemType, itemType);

                _logService.DebugFormat("Distinction: User reaction.");
               
                long delay = _isTrainingWithFeedback ? AnswerToNextOutputDelay * 4 : AnswerToNextOutputDelay;
                _commentTimer.Interval = TimeSpan.FromMilliseconds(delay);
                _commentTimer.IsEnabled = true;
            }
            else
            {    
                _playTimer.Interval = TimeSpan.FromMilliseconds(AnswerToNextOutputDelay);
                _playTimer.IsEnabled = true;

                _numberOfStimuliPlayedInBlock = 0;

                PlayingBlockStarted.Notify(this);
            }
        }

        /// <summary>
        /// Replays the block that just finished. The results enumerator is moved only by
        /// ReportUserReaction and fast abort, so it still sits before this block and is left alone.
        /// </summary>
        public void RepeatBlock()
        {
            // A count above one stops Play from adding VolumeLevelOffset again to items that
            // already received it.
            _numberOfPresentations++;

            _playingSequence.Reset();

            // Undoes the increment made when the block finished. The enumerator is then skipped
            // forward to the start of that block, relative to where this sequence began. For
            // example, start block 2 and internal 4 skip (4 - 2) × 3 = 6 items in blocks of 3.
            _blocksCounterInternal--;
            for (var i = 0; i < (_blocksCounterInternal - _sequenceStartBlock) * _numberOfStimuliPerBlock; i++)
            {
                _playingSequence.MoveNext();
            }

            // Shows the Repeat marker; the comment timer tick then clears it and plays from the
            // rewound position.
            CurrentUserReactionResult = new DistinctionUserReactionResult(DistinctionButtonType.Repeat, DistinctionButtonType.Repeat);

            _commentTimer.Interval = TimeSpan.FromMilliseconds(AnswerToNextOutputDelay);
            _commentTimer.IsEnabled = true;

            _logService.DebugFormat("Distinction: Repeat block.");
        }

        /// <summary>
        /// Raises CurrentUserReactionResultChanged through ChangeAndNotify; null means no result is
        /// shown.
        /// </summary>
        public DistinctionUserReactionResult CurrentUserReactionResult
        {
            get { return _currentUserReactionResult; }
            set { this.ChangeAndNotify(CurrentUserReactionResultChanged, ref _currentUserReactionResult, value); }
        }

        public int VolumeLevelOffset
        {
            get { return _volumeLevelOffset; }
            set { _volumeLevelOffset = value; }
        }

        public long OutputToNextOutputDelay
        {
            get { return _outputToNextOutputDelay; }
            set { _outputToNextOutputDelay = value; }
        }

        public long AnswerToNextOutputDelay
        {
            get { return _answerToNextOutputDelay; }
            set { _answerToNextOutputDelay = value; }
        }

        public int NumberOfStimuliPerBlock
        {
            get { return _numberOfStimuliPerBlock; }
            set { _numberOfStimuliPerBlock = value; }
        }

        public int NumberOfStimuliPlayedInBlock
        {
            get { return _numberOfStimuliPlayedInBlock; }
            set { _numberOfStimuliPlayedInBlock = value; }
        }

        public int NumberOfCorrectAnswersForFastAbort
        {
            get { return _numberOfCorrectAnswersForFastAbort; }
            set { _numberOfCorrectAnswersForFastAbort = value; }
        }

        public int NumberOfPresentations
        {
            get  {  return _numberOfPresentations;  }
            set  {  _numberOfPresentations = value;  }
        }

        public int NumberOfPresentationsAllowed
        {
            get { return _numberOfPresentationsAllowed; }
            set { _numberOfPresentationsAllowed = value; }
        }

        public int DifficultyLevel
        {
            get { return _difficultyLevel; }
            set { _difficultyLevel = value; }
        }

        public IEnumerable<IDistinctionItem> CurrentSequence
        {
            get { return _currentSequence; }
            private set { this.ChangeAndNotify(CurrentSequenceChanged, ref _currentSequence, value); }
        }

        public bool IsTraining
        {
            get { return _isTraining; }
        }

        public bool IsTrainingWithFeedback
        {
            get { return _isTrainingWithFeedback; }
        }

        public bool IsSequenceRunning
        {
            get { return _isSequenceRunning; }
        }

        public event EventHandler PlayingBlockStarted;

        public event EventHandler PlayingBlockFinished;

        /// <summary>
        /// Sets the training and feedback flags together, then builds progress ranges from the
        /// counts set by CreateDistinctionSequenceInfo, so that must run first.
        /// </summary>
        public void StartSequence(IEnumerable<IDistinctionItem> sequence, bool isTraining, bool isFirstSequence)
        {
            _isSequenceRunning = true;
            _isTrainingWithFeedback = isTraining;
            _isTraining = isTraining;
            CurrentSequence = sequence;

            _progressBarMinimum = new ObservableCollection<int>();
            _progressBarMaximum = new ObservableCollection<int>();

            if (_isTraining)
            {
                _progressBarMinimum.Add(0);
                _progressBarMaximum.Add(_numberOfTrainingBlocks);
            }
            else
            {
                // The test bar has two segments split at half the test blocks, e.g. 8 blocks give
                // 0–4 and 4–8; integer division puts an odd block in the second, so 7 gives 0–3
                // and 3–7.
                _progressBarMinimum.Add(0);
                _progressBarMaximum.Add(_numberOfTestBlocks / 2);
                _progressBarMinimum.Add(_numberOfTestBlocks / 2);
                _progressBarMaximum.Add(_numberOfTestBlocks);
            }

            
            // A first sequence sets the counters afresh; a later one carries them on.
            if (isFirstSequence)
            {
                StartPlayingSequence();
            }
            else
            {
                ContinuePlayingSequence();
            }
        }

        /// <summary>
        /// Unlike StartPlayingSequence, this keeps both block counters and records where they
        /// stand, so RepeatBlock skips items relative to this new enumerator. The first item
        /// follows after 10 ms.
        /// </summary>
        private void ContinuePlayingSequence()
        {
            _sequenceStartBlock = _blocksCounterInternal;
            CurrentUserReactionResult = null;

            _numberOfCorrectAnswersInSequence = 0;
            _numberOfPresentations = 1;

            _playingSequence = _currentSequence.GetEnumerator();
            _playingSequence.Reset();

            _resultsSequence = _currentSequence.GetEnumerator();
            _resultsSequence.Reset();

            _stopwatch = Stopwatch.StartNew();
            _stopwatch.Stop();

            _playTimer.Interval = TimeSpan.FromMilliseconds(10);  
            _playTimer.IsEnabled = true;
         
            _numberOfStimuliPlayedInBlock = 0;

            _isPaused = false;

            _logService.DebugFormat("Distinction: Continue playing sequence.");
        }

        /// <summary>
        /// A pause during the result display parks the comment timer, and StimulusPlayed sees
        /// _isPaused and schedules nothing.
        /// </summary>
        public void PauseSequence()
        {
            _isPaused = true;
            _playTimer.IsEnabled = false;
            if (_commentTimer.IsEnabled)
            {
                _commentTimer.IsEnabled = false;
                _isCommentPending = true;
            }
            _logService.DebugFormat("Distinction: Pause sequence.");
        }

        /// <summary>
        /// Restarts whichever wait was interrupted: a parked comment, or playback while the
        /// stopwatch is stopped. While it runs an answer is awaited, so nothing restarts and
        /// ReportUserReaction moves things on.
        /// </summary>
        public void ResumeSequence()
        {
            _isPaused = false;
            if (_isCommentPending)
            {
                _isCommentPending = false;
                _commentTimer.IsEnabled = true;
                _logService.DebugFormat("Distinction: Resume sequence.");
            }
            else if (_stopwatch != null && !_stopwatch.IsRunning)
            {
                _playTimer.Interval = TimeSpan.FromMilliseconds(AnswerToNextOutputDelay);
                _playTimer.IsEnabled = true;
                _logService.DebugFormat("Distinction: Resume sequence.");
            }
        }

        public int NumberOfTrainingBlocks
        {
            get { return _numberOfTrainingBlocks; }
        }

        public int NumberOfTestBlocks
        {
            get { return _numberOfTestBlocks; }
        }

        public ObservableCollection<int> ProgressBarMinimum
        {
            get { return _progressBarMinimum; }
        }

        public ObservableCollection<int> ProgressBarMaximum
        {
            get { return _progressBarMaximum;  }
        }

        public int BlocksCounter
        {
            get { return _blocksCounter; }
        }

        /// <summary>
        /// Plays the next item, or ends playback when the streak reaches the fast-abort count or
        /// the enumerator runs out.
        /// </summary>
        private void Play()
        {
            var comment = false;

            // Fast abort, which fires on the first call if the threshold is zero or below. The
            // counter jumps to the end of the first progress segment once a follow-up is counted,
            // else to the end, e.g. 8 test blocks give 4 or 8. Remaining test stimuli get a
            // reaction of 0 and nothing is played.
            if (_numberOfCorrectAnswersInSequence >= NumberOfCorrectAnswersForFastAbort)
            {
                comment = true;

                _blocksCounterInternal = _isFollowUpSeqCounted ? _numberOfTestBlocks / 2 : _numberOfTestBlocks;
                _blocksCounter = _blocksCounterInternal;

                PlayingBlockStarted.Notify(this);

                while(_resultsSequence.MoveNext())
                {
                    var item = _resultsSequence.Current;

                    if ((item != null) && (item.ItemType == DistinctionItemType.TestStimulus))
                        item.SetUserReaction(0);
                }
            }
            // The playing enumerator still advances during a fast abort, but its item is not
            // played.
            var movedNext = (_playingSequence != null) && _playingSequence.MoveNext();
            if (movedNext && !comment)
            {
                // The offset is written into the item, so it is applied only on the first
                // presentation; without that check a repeat would add it again, e.g. 50 with
                // offset 5 would become 60 on the second presentation.
                if ((_playingSequence.Current != null) 
                    && _playingSequence.Current.VolumeLevel.HasValue && _numberOfPresentations == 1)
                    _playingSequence.Current.VolumeLevel = _playingSequence.Current.VolumeLevel + VolumeLevelOffset;
                DistinctionPhonemeStimulus stimulus = new DistinctionPhonemeStimulus(_playingSequence.Current);
                UpdatePlayingStimulus(stimulus);

                _logService.DebugFormat("Distinction: Start play stimulus.");
            }
            else
            {
                UpdatePlayingStimulus(null);
                _logService.DebugFormat("Distinction: Stop play stimulus.");
            }
        }

        private void OnPlayTimerTick(object sender, EventArgs e)
        {
            // One-shot: the timer is disabled before Play, so each scheduling plays a single item.
            _playTimer.IsEnabled = false;

            Play();
        }

        /// <summary>
        /// Ends the result display and starts the next or repeated block from a zero count.
        /// </summary>
        private void OnCommentTimerTick(object sender, EventArgs e)
        {
            CurrentUserReactionResult = null;

            _commentTimer.IsEnabled = false;

            _numberOfStimuliPlayedInBlock = 0;

            PlayingBlockStarted.Notify(this);

            _logService.DebugFormat("Distinction: Start block.");

            Play();
        }
        #endregion
    }
}
