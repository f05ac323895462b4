/*
 * Drives a detection test on WPF dispatcher timers in two modes: a sequence run started by
 * StartSequence, and a manual mode that plays a phoneme chosen by the user. In a sequence run, an
 * enumerator walks the sequence's detection items. The answer-to-next timer either fetches the
 * next presentable item or replays the current one. Each call to StimulusPlayed counts one played
 * phoneme and re-arms the phoneme-to-phoneme timer until the configured count is reached.
 * ReportUserReaction stores the answer and re-arms the answer timer. A confirmed item makes later
 * items of its phoneme type skipped, and a yes to a silent item clears the results of the last
 * answered phoneme type. Ticks run on the dispatcher of the creating thread, and each handler
 * disables its own timer, so every arming gives exactly one tick.
 */
#region Using Directives

using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using System.Collections.ObjectModel;
using System.Windows.Threading;

#endregion

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
    /// <summary>
    /// Controller for playing a detection sequence in the hall.
    /// </summary>
    public class DetectionSequenceControllerService : SequenceControllerBase, IDetectionSequenceControllerService
    {
        /// <summary>
        /// Requires a log service and subscribes the three timers to their tick handlers while they
        /// are disabled; no timer runs until StartPlayingSequence, StimulusPlayed,
        /// ReportUserReaction or Replay arms one.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1801:RemoveUnusedParameters", MessageId = "0#", Justification = "Serviceclasses: simple values are added as a parameter.")]
        public DetectionSequenceControllerService([LogServiceName] ILogService logService)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");

            _delayTimer.IsEnabled = false;
            _delayTimer.Tick += OnDelayTimerTick;

            _answerToNextStimulusTimer.IsEnabled = false;
            _answerToNextStimulusTimer.Tick += OnAnswerToNextStimulusTimerTick;

            _phonemeToPhonemeTimer.IsEnabled = false;
            _phonemeToPhonemeTimer.Tick += OnPhonemeToPhonemeTimerTick;

            _isSequenceRunning = false;
            _stimulusCounter = 0;
            _stimulusCounterInternal = 0;
        }

        #region Private members

        private readonly ILogService _logService;

        /// <remarks>
        /// This timer gives the "REC" control a short moment of light of after the last Phoneme has been played.
        /// </remarks>
        private readonly DispatcherTimer _delayTimer = new DispatcherTimer(DispatcherPriority.Normal);

        /// <summary>
        /// Timer for every test sound play in sequence.
        /// </summary>
        private readonly DispatcherTimer _answerToNextStimulusTimer = new DispatcherTimer(DispatcherPriority.Normal);

        /// <summary>
        /// Timer for every syllable.
        /// </summary>
        private readonly DispatcherTimer _phonemeToPhonemeTimer = new DispatcherTimer(DispatcherPriority.Normal);

        /// <summary>
        /// Testsound, that has been selected by user
        /// </summary>
        private IStimulus _selectedStimulus;
        /// <summary>
        /// Set while a manually selected stimulus plays; it is cleared by the 200 ms delay timer or
        /// by StopPlayingSequence, and while it is true StartPlayingSelectedStimulus does nothing.
        /// </summary>
        private bool _isPlaying;
        private IDetectionSequence _currentSequence;
        /// <summary>
        /// Walks CurrentSequence.DetectionItems; it is null before the first start and after
        /// StopPlayingSequence, and in that state ReportUserReaction can throw.
        /// </summary>
        private IEnumerator<IDetectionItem> _actualSequence;
        private DetectionUserReactionResult _currentUserReactionResult;
        /// <summary>
        /// Measures the reaction time passed to SetUserReaction; it is restarted at the start of a
        /// sequence and after the last phoneme of each stimulus.
        /// </summary>
        private Stopwatch _stopwatch;
        /// <summary>
        /// Presentations of the current item: set to 1 on every enumerator move and raised by
        /// Replay, so it counts the first play plus every replay.
        /// </summary>
        private int _numberOfPresentations;
        private int _numberOfPresentationsAllowed;
        private bool _isReplay;
        private long _phonemeToPhonemeDelay;
        private long _answerToNextOutputDelay;
        private ObservableCollection<int> _progressBarMinimum;
        private ObservableCollection<int> _progressBarMaximum;
        /// <summary>
        /// Counts every enumerator move, skipped items included; after moving to the item at index
        /// k it equals k + 1, which SetRemainingTestItemsNotToBePresented uses as the first index
        /// after the current item.
        /// </summary>
        private int _stimulusCounterInternal;
        /// <summary>
        /// Exposed copy of the internal count, brought up to date only when an item is skipped,
        /// confirmed or carries a reaction.
        /// </summary>
        private int _stimulusCounter;
        /// <summary>
        /// False until the answer timer first ticks; until then ReportUserReaction and Replay
        /// return without doing anything.
        /// </summary>
        private bool _hasSequenceStarted;
        private int _numberOfPhonemesPerStimulus;
        /// <summary>
        /// Phonemes of the current stimulus played so far; reset on each answer-timer tick and
        /// compared with NumberOfPhonemesPerStimulus in StimulusPlayed.
        /// </summary>
        private int _numberOfPhonemesPerStimulusPlayed;
        private bool _isSequenceRunning;
        /// <summary>
        /// True during a sequence run started by StartSequence; it selects the sequence branch of
        /// StimulusPlayed and blocks manual selection and playing.
        /// </summary>
        private bool _isSelfTest;
        /// <summary>
        /// Phoneme type of the last answered non-silent item; it starts as Empty, so a yes to
        /// silence before any such answer clears the items of type Empty.
        /// </summary>
        private PhonemeType _lastPlayedPhonemeType = PhonemeType.Empty;

        #endregion

        #region Overrides of SequenceControllerBase

        /// <summary>
        /// Prepares a run by restarting enumeration before the first item, recomputing the
        /// progress-bar ranges and arming the answer timer; the first item is fetched only when
        /// that timer ticks.
        /// </summary>
        public override void StartPlayingSequence()
        {
            _delayTimer.IsEnabled = false;

            _actualSequence = _currentSequence.DetectionItems.GetEnumerator();
            _actualSequence.Reset();

            CalculateValuesForProgressBar();

            _hasSequenceStarted = false;

            _numberOfPhonemesPerStimulusPlayed = 0;

            // The first presentation waits two seconds longer than later ones: with
            // AnswerToNextOutputDelay 1000 the first tick comes after 3000 ms.
            _answerToNextStimulusTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)AnswerToNextOutputDelay + 2000);
            _answerToNextStimulusTimer.IsEnabled = true;

            _isReplay = false;

            _stopwatch = Stopwatch.StartNew();

            _logService.DebugFormat("Detection: Start playing sequence (self-test).");
        }

        /// <summary>
        /// Returns to idle: flags and counters are cleared, all timers stop and the enumerator is
        /// dropped. _hasSequenceStarted stays as it was, so a later ReportUserReaction can reach
        /// the null-enumerator exception.
        /// </summary>
        public override void StopPlayingSequence()
        {
            _isPlaying = false;
            _isSelfTest = false;
            _delayTimer.IsEnabled = false;
            _isSequenceRunning = false;
            _stimulusCounter = 0;
            _stimulusCounterInternal = 0;
            _answerToNextStimulusTimer.IsEnabled = false;
            _phonemeToPhonemeTimer.IsEnabled = false;
            _actualSequence = null;
            UpdatePlayingStimulus(null);

            _logService.DebugFormat("Detection: Stop playing sequence.");
        }

        /// <summary>
        /// In a sequence run, each call counts one played phoneme of the current item: with
        /// NumberOfPhonemesPerStimulus 3, the first two calls arm the phoneme-to-phoneme timer and
        /// the third ends the stimulus. In manual mode the base handling runs and the playing
        /// stimulus is cleared 200 ms later.
        /// </summary>
        public override void StimulusPlayed()
        {
            if (_isSelfTest)
            {
                _numberOfPhonemesPerStimulusPlayed++;

                if (_numberOfPhonemesPerStimulusPlayed < _numberOfPhonemesPerStimulus)
                {
                    _phonemeToPhonemeTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)PhonemeToPhonemeDelay);
                    _phonemeToPhonemeTimer.IsEnabled = true;
                }
                else
                {
                    // Restarting here means the reaction time stored in ReportUserReaction is
                    // counted from the end of the stimulus's last phoneme.
                    _stopwatch = Stopwatch.StartNew();
                    NotifyPlayingStimulusStatusChanged(StimulusPlayStatus.Stopped);
                }

                _logService.DebugFormat("Detection: Stimulus played (self-test).");
            }
            else
            {
                base.StimulusPlayed();
                // This short delay keeps the playing indicator lit briefly before OnDelayTimerTick
                // clears it and resets _isPlaying.
                _delayTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                _delayTimer.IsEnabled = true;

                _logService.DebugFormat("Detection: Stimulus played.");
            }
        }


        /// <summary>
        /// Builds a new info object around the detection on every call; nothing is cached.
        /// </summary>
        public IDetectionSequenceInfo CreateDetectionSequenceInfo(IDetection detection)
        {
            return new DetectionSequenceInfo(detection);
        }

        #endregion

        #region Select and Play behaviour

        /// <summary>
        /// All the work that needs to be done when the user selects a sound: create a new stimulus.
        /// May not play, depending on the <see cref="IsPlaying"/> property of this controller.
        /// </summary>
        public void SelectStimulus(IPhoneme phoneme)
        {
            // During a sequence run the sequence chooses the stimuli, so a manual selection is
            // ignored.
            if (_isSelfTest)
            {
                return;
            }

            // create a new stimulus (note that it may not be played because we didn't start playing yet)
            _selectedStimulus = new DetectionPhonemeStimulus(phoneme);

            // If something is already playing, the new selection replaces it at once; otherwise it
            // waits for StartPlayingSelectedStimulus.
            if (PlayingStimulus != null)
            {
                PlayingStimulus = _selectedStimulus;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public IDetectionPhonemeInfo CreateDetectionPhonemeInfo(IPhoneme phoneme)
        {
            return new DetectionPhonemeInfo(phoneme);
        }

        /// <summary>
        /// If a stimulus has been selected, mark that it should be played.
        /// If the sequence has already been playing, also start playing the stimulus.
        /// </summary>
        public void StartPlayingSelectedStimulus()
        {
            if (_isSelfTest)
            {
                return;
            }

            _isSelfTest = false;

            // A second call while a stimulus is playing does not restart it; playing becomes
            // possible again once the delay timer has cleared _isPlaying.
            if (!_isPlaying)
            {
                _isPlaying = true;
                UpdatePlayingStimulus(_selectedStimulus);

            }

            _logService.DebugFormat("Detection: Start playing selected stimulus.");
        }

        #endregion

        #region Implementation of IDetectionSequenceControllerService

        #region CurrentSequence

        /// <summary>
        /// Gets the current sequence.
        /// </summary>
        public IDetectionSequence CurrentSequence
        {
            get { return _currentSequence; }
            set { CurrentSequenceChanged.ChangeAndNotify(ref _currentSequence, value, this, EventArgs.Empty); }
        }

        /// <summary>
        /// Gets if the sequence is running or not.
        /// </summary>
        public bool IsSequenceRunning
        {
            get { return _isSequenceRunning; }
        }

        public event EventHandler CurrentSequenceChanged;
        #endregion CurrentSequence

        #region UserReaction

        /// <summary>
        /// Notifies the sequencer that the user reacted on the stimulus.
        /// </summary>
        /// <param name="isDetected">if set to <c>true</c> the user reacted.</param>
        public void ReportUserReaction(bool isDetected)
        {
            // Answers given before the first tick of the answer timer are dropped silently instead
            // of being attributed to no item.
            if (!_hasSequenceStarted)
            {
                return;
            }

            if (_actualSequence == null)
            {
                throw new InvalidOperationException("Reporting user reaction is only possible while playing the sequence.");
            }

            // The current item is the one last fetched by GetNextStimulus, that is, the item being
            // answered.
            var currentItem = _actualSequence.Current;

            if (currentItem == null)
            {
                throw new InvalidOperationException("Reporting user reaction is only possible while a Detection item is presented to the user.");
            }

            // An item with PhonemeType Empty presents silence. A "yes" to silence discards every
            // stored result for the last real phoneme type and raises MuteAnsweredWithYes; the
            // item itself is not answered and the answer timer is not restarted.
            if (currentItem.IsToBePresented && currentItem.PhonemeType == PhonemeType.Empty)
            {
                if (isDetected)
                {
                    ResetMeasurementsOfCurrentPhoneme();
                    MuteAnsweredWithYes?.Invoke(this, EventArgs.Empty);
                    return;
                }
            }

            // Stores the detection, the milliseconds since the stopwatch restart and the
            // presentation count; a yes after one replay, 850 ms after the last phoneme, stores
            // (true, 850, 2).
            currentItem.SetUserReaction(isDetected, (int)_stopwatch.ElapsedMilliseconds, NumberOfPresentations);

            // When the sequence confirms this item, the remaining items of its phoneme type are
            // excluded from presentation.
            if (_currentSequence.ConfirmActualItem(currentItem))
            {
                SetRemainingTestItemsNotToBePresented(currentItem);
            }


            // Silent items never become the last answered type, so a later yes to silence targets
            // the last real phoneme.
            if (currentItem.PhonemeType != PhonemeType.Empty)
            {
                _lastPlayedPhonemeType = currentItem.PhonemeType;
            }

            // Re-arms the answer timer, whose tick fetches the next presentable item.
            _answerToNextStimulusTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)AnswerToNextOutputDelay);
            _answerToNextStimulusTimer.IsEnabled = true;

            // An answer cancels a pending replay, so the next tick plays a new item instead of
            // repeating this one.
            _isReplay = false;

            _logService.DebugFormat("Detection: User reaction.");
        }

        /// <summary>
        /// Clears the reaction and termination reason of every item in the sequence whose type
        /// matches the last answered phoneme type; IsToBePresented flags set by an earlier
        /// confirmation are left unchanged.
        /// </summary>
        private void ResetMeasurementsOfCurrentPhoneme()
        {
            foreach (var item in _currentSequence.DetectionItems)
            {
                if (item.PhonemeType == _lastPlayedPhonemeType)
                {
                    item.SetUserReaction(false, 0, 0);
                    item.TerminationReason = DetectionTerminationType.None;
                }
            }
        }

        /// <summary>
        /// Gets the result of the latest user reaction.
        /// </summary>
        public DetectionUserReactionResult CurrentUserReactionResult
        {
            get { return _currentUserReactionResult; }
            set { CurrentUserReactionResultChanged.ChangeAndNotify(ref _currentUserReactionResult, value, this, EventArgs.Empty); }
        }

        public event EventHandler CurrentUserReactionResultChanged;
        public event EventHandler MuteAnsweredWithYes;

        /// <summary>
        /// Gets the number of times the user has heard the current phoneme.
        /// </summary>
        public int NumberOfPresentations
        {
            get { return _numberOfPresentations; }
            set
            {
                _numberOfPresentations = value;
            }
        }

        /// <summary>
        /// Gets the number of times the current phoneme can be replayed.
        /// </summary>
        public int NumberOfPresentationsAllowed
        {
            get { return _numberOfPresentationsAllowed; }
            set { _numberOfPresentationsAllowed = value; }
        }
        #endregion

        /// <summary>
        /// Gets the number of phonemes per stimulus.
        /// </summary>
        public int NumberOfPhonemesPerStimulus
        {
            get { return _numberOfPhonemesPerStimulus; }
            set { _numberOfPhonemesPerStimulus = value; }
        }

        /// <summary>
        /// Gets the number of phonemes per stimulus played.
        /// </summary>
        public int NumberOfPhonemesPerStimulusPlayed
        {
            get { return _numberOfPhonemesPerStimulusPlayed; }
        }

        /// <summary>
        /// Gets the list of the progress bar minimum value.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "This array is only used in this library.")]
        public ObservableCollection<int> ProgressBarMinimum
        {
            get { return _progressBarMinimum; }
        }

        /// <summary>
        /// Gets the list of the progress bar maximum value.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "This array is only used in this library.")]
        public ObservableCollection<int> ProgressBarMaximum
        {
            get { return _progressBarMaximum; }
        }

        public int StimulusCounter
        {
            get { return _stimulusCounter; }
        }
        #region Delay settings

        /// <summary>
        /// Gets the delay between the output of a phoneme and the next phoneme.
        /// </summary>
        public long PhonemeToPhonemeDelay
        {
            get { return _phonemeToPhonemeDelay; }
            set { _phonemeToPhonemeDelay = value; }
        }

        /// <summary>
        /// Gets the delay between the user reaction and the output of the next phoneme.
        /// </summary>
        public long AnswerToNextOutputDelay
        {
            get { return _answerToNextOutputDelay; }
            set { _answerToNextOutputDelay = value; }
        }

        #endregion

        #region Common methods of controller

        /// <summary>
        /// Starts a sequence run: it enters self-test mode, zeroes the counters and clears the
        /// previous result, then replaces CurrentSequence and arms the first presentation.
        /// </summary>
        public void StartSequence(IDetectionSequence sequence)
        {
            _isSelfTest = true;
            _isSequenceRunning = true;
            _stimulusCounter = 0;
            _stimulusCounterInternal = 0;
            CurrentUserReactionResult = null;
            CurrentSequence = sequence;
            StartPlayingSequence();
        }

        /// <summary>
        /// Ends the run and lets the sequence finish itself; the timers stop first, so no later
        /// tick fetches an item.
        /// </summary>
        public void FinishSequence()
        {
            _isSelfTest = false;
            _isSequenceRunning = false;
            _stimulusCounter = 0;
            _stimulusCounterInternal = 0;
            CurrentUserReactionResult = null;
            _answerToNextStimulusTimer.IsEnabled = false;
            _phonemeToPhonemeTimer.IsEnabled = false;

            _currentSequence.FinishSequence();
            IStimulus stimulusInfo;
            // Advances the enumerator past the current item, and past any items that cannot be
            // presented, moving the PropertyChanged subscription with it; the stimulus it yields
            // is discarded. With no enumerator, only the presentation count is reset to 1.
            GetNextStimulus(out stimulusInfo);

            _logService.DebugFormat("Detection: Finish sequence.");
        }

        /// <summary>
        /// Replays this stimulus.
        /// </summary>
        public void Replay()
        {
            // Ignored until the first tick of the answer timer.
            if (!_hasSequenceStarted)
            {
                return;
            }

            // Counts the replay; SetUserReaction receives the value when the user answers.
            _numberOfPresentations++;
            // Publishes a result built with (false, true), unlike the (IsDetected, false) built
            // for a stored reaction.
            CurrentUserReactionResult = new DetectionUserReactionResult(false, true);

            // A replay waits half the normal answer delay; integer division turns 1501 ms into 750
            // ms.
            long delay = AnswerToNextOutputDelay/2;


            _answerToNextStimulusTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)delay);
            _answerToNextStimulusTimer.IsEnabled = true;

            // Makes the next answer-timer tick call ReplayPhoneme for the current item instead of
            // advancing.
            _isReplay = true;

            _logService.DebugFormat("Detection: Replay stimulus.");
        }

        #endregion
        #endregion


        /// <summary>
        /// Splits the item count into four equal quarters by integer division: with 10 items, delta
        /// is 2, giving minima 0, 2, 4, 6 and maxima 1, 3, 5, 7. With fewer than four items, every
        /// quarter gets minimum 0 and maximum -1. New collections are created on each start, so
        /// holders of the previous instances see no change.
        /// </summary>
        private void CalculateValuesForProgressBar()
        {
            _progressBarMinimum = new ObservableCollection<int>();
            _progressBarMaximum = new ObservableCollection<int>();

            int total = _currentSequence.DetectionItems.Count;
            int delta = total / 4;

            for (int i = 0; i < 4; i++)
            {
                int currentMinValue = (i * delta);
                int currentMaxValue = ((i + 1) * delta) - 1;

                _progressBarMinimum.Add(currentMinValue);
                _progressBarMaximum.Add(currentMaxValue);
            }
        }

        #region OnDelayTimerTick

        /// <summary>
        /// Ends a manual play 200 ms after it finished, after which StartPlayingSelectedStimulus
        /// can play again.
        /// </summary>
        private void OnDelayTimerTick(object sender, EventArgs e)
        {
            _delayTimer.IsEnabled = false;
            _isPlaying = false;
            UpdatePlayingStimulus(null);
        }

        #endregion


        #region GetNextStimulus

        /// <summary>
        /// Gets the next stimulus.
        /// </summary>
        /// <param name="stimulus">The stimulus.</param>
        /// <returns></returns>
        private bool GetNextStimulus(out IStimulus stimulus)
        {
            // Advances past items until one is to be presented or the items run out. The returned
            // flag reports only whether the enumerator moved; items without a volume level are
            // skipped.
            stimulus = null;
            bool foundNextStimulus;
            do
            {
                foundNextStimulus = MoveToNextDetectionItem();
                if (foundNextStimulus)
                {
                    _stimulusCounterInternal++;
                    // Items the sequence excludes are still counted, so the exposed counter keeps
                    // pace while passing over them.
                    if (_actualSequence.Current != null && !_actualSequence.Current.IsToBePresented)
                    {
                        _stimulusCounter = _stimulusCounterInternal;
                    }
                    if (_actualSequence.Current != null && _actualSequence.Current.VolumeLevel != null)
                    {
                        // The stimulus wraps the item the sequence's GetNextItem returns for the
                        // current item, and the loop condition tests that item's volume level and
                        // presentation flag.
                        stimulus = new DetectionPhonemeStimulus(_currentSequence, _actualSequence.Current);
                    }
                }


            } while (foundNextStimulus && (stimulus == null || stimulus.VolumeLevel == null || !stimulus.IsToBePresented));

            // True means the stimulus is non-null, has a volume level and is to be presented;
            // false means the items ran out, and the stimulus may then still hold a rejected
            // candidate.
            return foundNextStimulus;
        }

        private void SetRemainingTestItemsNotToBePresented(IDetectionItem currentItem)
        {
            for (int position = _currentSequence.DetectionItems.Count - 1; position >= _stimulusCounterInternal; position--)
            {
                if (_currentSequence.DetectionItems[position].PhonemeType == currentItem.PhonemeType)
                {
                    _currentSequence.DetectionItems[position].IsToBePresented = false;
                }
            }
            _stimulusCounter = _stimulusCounterInternal;
        }
        #endregion

        #region MoveToNextDetectionItem

        /// <summary>
        /// Moves to next detection item.
        /// </summary>
        /// <returns></returns>
        private bool MoveToNextDetectionItem()
        {
            // The PropertyChanged handler is moved from the old current item to the new one, so
            // only the current item updates CurrentUserReactionResult.
            var result = false;
            if (_actualSequence != null)
            {
                var current = _actualSequence.Current;
                if (current != null)
                {
                    current.PropertyChanged -= OnDetectionItemPropertyChanged;
                }
                result = _actualSequence.MoveNext();

                current = _actualSequence.Current;
                if (current != null)
                {
                    current.PropertyChanged += OnDetectionItemPropertyChanged;
                }

                // Refreshes CurrentUserReactionResult for the new item at once, clearing it unless
                // that item already carries a reaction.
                OnDetectionItemPropertyChanged(this, null);
            }

            // Every move, and every call with no enumerator, restarts the presentation count at 1.
            _numberOfPresentations = 1;
            return result;
        }
        #endregion


        #region OnDetectionItemPropertyChanged
        /// <summary>
        /// Copies the current item's stored reaction into CurrentUserReactionResult; the event
        /// arguments are not read, which is why MoveToNextDetectionItem can pass null.
        /// </summary>
        private void OnDetectionItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var current = _actualSequence.Current;

            if (current == null || current.UserReaction == null)
            {
                CurrentUserReactionResult = null;
            }
            else
            {
                // A stored reaction also brings the exposed counter up to the internal one.
                _stimulusCounter = _stimulusCounterInternal;
                CurrentUserReactionResult = new DetectionUserReactionResult(current.UserReaction.IsDetected, false);
            }

        }
        #endregion

        #region PlayPhoneme

        /// <summary>
        /// Advances to the next presentable item and passes its stimulus to UpdatePlayingStimulus,
        /// or passes null once the items have run out.
        /// </summary>
        private void PlayPhoneme()
        {
            IStimulus stimulusFound;
            if (GetNextStimulus(out stimulusFound))
            {
                _logService.DebugFormat("Detection: Update stimulus ({0}).", stimulusFound.VolumeLevel);
                UpdatePlayingStimulus(stimulusFound);
                _logService.DebugFormat("Detection: Start play stimulus.");
            }
            else
            {
                _logService.DebugFormat("Detection: Update stimulus (empty).");
                UpdatePlayingStimulus(null);
                _logService.DebugFormat("Detection: Stop play stimulus.");
            }
        }

        #endregion

        #region ReplayPhoneme

        /// <summary>
        /// Repeats the current item without moving the enumerator; unlike PlayPhoneme, it wraps the
        /// item itself rather than the item GetNextItem returns.
        /// </summary>
        private void ReplayPhoneme()
        {
            if (_actualSequence != null)
            {
                var stimulus = new DetectionPhonemeStimulus(_actualSequence.Current);
                UpdatePlayingStimulus(stimulus);

                _logService.DebugFormat("Detection: Replay Phoneme.");
            }
        }

        /// <summary>
        /// Plays the current item again for the next phoneme of a multi-phoneme stimulus, wrapped
        /// the same way as in ReplayPhoneme.
        /// </summary>
        private void ContinuePlayingPhoneme()
        {
            if (_actualSequence != null)
            {
                var stimulus = new DetectionPhonemeStimulus(_actualSequence.Current);
                UpdatePlayingStimulus(stimulus);

                _logService.DebugFormat("Detection: Continue re-/playing Phoneme.");
            }
        }

        #endregion

        #region OnAnswerToNextStimulusTimerTick

        /// <summary>
        /// The first tick lets reactions and replays through; every tick restarts the per-stimulus
        /// phoneme count before playing the new or replayed item.
        /// </summary>
        private void OnAnswerToNextStimulusTimerTick(object sender, EventArgs e)
        {
            _hasSequenceStarted = true;
            _answerToNextStimulusTimer.IsEnabled = false;

            _numberOfPhonemesPerStimulusPlayed = 0;

            if (_isReplay)
            {
                ReplayPhoneme();
            }
            else
            {
                PlayPhoneme();
            }
        }

        #endregion

        #region OnPhonemeToPhonemeTimerTick

        /// <summary>
        /// Clears the shown result before the next phoneme of the same stimulus and resets the
        /// replay flag, so the next answer-timer tick advances.
        /// </summary>
        private void OnPhonemeToPhonemeTimerTick(object sender, EventArgs e)
        {
            _phonemeToPhonemeTimer.IsEnabled = false;

            CurrentUserReactionResult = null;

            ContinuePlayingPhoneme();

            _isReplay = false;
        }

        #endregion



        #region Detection phoneme stimulus
        /// <summary>
        /// Adapts either a manually chosen phoneme or a detection item to the stimulus interface;
        /// each constructor sets exactly one of the two fields.
        /// </summary>
        private class DetectionPhonemeStimulus : IDetectionPhonemeStimulus
        {
            private readonly IPhoneme _currentManual;
            private readonly IDetectionItem _current;

            public DetectionPhonemeStimulus(IPhoneme currentManual)
            {
                _currentManual = currentManual;
            }

            public DetectionPhonemeStimulus(IDetectionItem current)
            {
                _current = current;
            }

            public DetectionPhonemeStimulus(IDetectionSequence currentSequence, IDetectionItem current)
            {
                // Stores the item that the sequence's GetNextItem returns for the given item, not
                // the given item itself.
                _current = currentSequence.GetNextItem(current);
            }

            [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
            public int? VolumeLevel
            {
                get
                {
                    // For a manual phoneme, the level is its hearing threshold level when its
                    // audibility is audible and null otherwise; for an item, it is the item's
                    // volume level, or null when there is no item.
                    if (_currentManual != null)
                    {
                        return _currentManual.PhonemeAudibility.IsAudible ? ((IAudiblePhoneme)_currentManual.PhonemeAudibility).HearingThresholdLevel : (int?)null;
                    }

                    return _current?.VolumeLevel != null ? _current.VolumeLevel : null;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is to be presented.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is to be presented; otherwise, <c>false</c>.
            /// </value>
            public bool IsToBePresented
            {
                get { return _current.IsToBePresented; }
            }

            public PhonemeType PhonemeType
            {
                // A manual phoneme's type takes precedence over the item's type.
                get { return _currentManual != null ? _currentManual.PhonemeType : _current.PhonemeType; }
            }

        }
        #endregion
    }
}
