/*
 * Runs an adaptive up-down level search for each phoneme type in a detection sequence and decides
 * when each search ends. A caller alternates two calls. CalculateNextItem assigns the next item's
 * volume level, or null, or a presentation flag for an empty item. StoreActualResult then feeds
 * the user's reaction back and reports whether that phoneme's search has just ended.
 * DetectionAlgorithm keeps one DetectionAlgorithmParameter per phoneme type, created on the first
 * CalculateNextItem for that type, holding step size, answer runs, level and reversal histories
 * and counts of consecutive hits at a range bound. State also crosses phonemes: the last stored
 * level seeds the next new phoneme, and two counters decide when an empty item is presented as a
 * mute.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    /// <summary>
    /// Nothing in this class clears its dictionary, flags or counters once set, so one instance
    /// carries its state through every call it receives.
    /// </summary>
    public class DetectionAlgorithm : IDetectionAlgorithm
    {
        /// <summary>
        /// Simple mode: levels are only clamped, never stepped. All limits stay zero, so
        /// StoreActualResult's trial test Count &gt;= Min(0, NumOfPresentations) holds at once and
        /// the first stored result for a phoneme ends it, with reason MaxAtUpperLimit because that
        /// count is also tested against zero.
        /// </summary>
        public DetectionAlgorithm()
        {
            this._isSimpleSequence = true;
            this._algorithmParameters = new Dictionary<PhonemeType, DetectionAlgorithmParameter>();
        }

        public DetectionAlgorithm(
            int initialStepSize, 
            int minStepSize, 
            double stepUpAfterWrongAnswer, 
            double stepDownAfterCorrectAnswer,
            int equalAnswersUntilStepSizeDoubles, 
            int numberOfCorrectAnswersUntilDown, 
            double stepDecreaseFactorOnTurningPoint,
            int maxTrialsPerPhoneme, 
            int exactReversalsPerPhoneme,
            int shortReversalsPerPhoneme, 
            int maxAtLowerLimit, 
            int maxAtUpperLimit,
            int startVolumeOffset, 
            int positionOfMuteAfterFirstDetect, 
            int positionOfMuteAfterLevelAtMinimum)
        {
            this._initialStepSize = initialStepSize;
            this._minStepSize = minStepSize;
            this._stepUpAfterWrongAnswer = stepUpAfterWrongAnswer;
            this._stepDownAfterCorrectAnswer = stepDownAfterCorrectAnswer;
            this._equalAnswersUntilStepSizeDoubles = equalAnswersUntilStepSizeDoubles;
            this._numberOfCorrectAnswersUntilDown = numberOfCorrectAnswersUntilDown;
            this._stepDecreaseFactorOnTurningPoint = stepDecreaseFactorOnTurningPoint;
            this._maxTrialsPerPhoneme = maxTrialsPerPhoneme;
            this._exactReversalsPerPhoneme = exactReversalsPerPhoneme;
            this._shortReversalsPerPhoneme = shortReversalsPerPhoneme;
            this._maxAtLowerLimit = maxAtLowerLimit;
            this._maxAtUpperLimit = maxAtUpperLimit;
            this._startVolumeOffset = startVolumeOffset;
            this._positionOfMuteAfterFirstDetect = positionOfMuteAfterFirstDetect;
            this._positionOfMuteAfterLevelAtMinimum = positionOfMuteAfterLevelAtMinimum;
            this._isSimpleSequence = false;
            // The reversal limit starts at the exact count; SetMaxReversalsPerPhoneme can switch
            // it to the short count.
            this._maxReversalsPerPhoneme = this._exactReversalsPerPhoneme;
            this._algorithmParameters = new Dictionary<PhonemeType, DetectionAlgorithmParameter>();
            this._allTestPhonemesTerminated = false;
            this._terminateShortInitiated = false;
        }

        // random generator for calculation of mute at the end of a detection
        private readonly Random _random = new Random();

        // fields for calculation of steps
        private readonly bool _isSimpleSequence;
        private readonly int _initialStepSize;
        private readonly int _minStepSize;
        private readonly double _stepUpAfterWrongAnswer;
        private readonly double _stepDownAfterCorrectAnswer;
        private readonly int _equalAnswersUntilStepSizeDoubles;
        private readonly int _numberOfCorrectAnswersUntilDown;
        private readonly double _stepDecreaseFactorOnTurningPoint;

        // fields for termination of detection
        private readonly int _maxTrialsPerPhoneme;
        private readonly int _exactReversalsPerPhoneme;
        private readonly int _shortReversalsPerPhoneme;
        private readonly int _maxAtLowerLimit;
        private readonly int _maxAtUpperLimit;
        private readonly int _startVolumeOffset;
        private readonly int _positionOfMuteAfterFirstDetect;
        private readonly int _positionOfMuteAfterLevelAtMinimum;

        /// <summary>
        /// Filled by CalculateNextItem; StoreActualResult indexes it directly, so a type that never
        /// went through CalculateNextItem throws KeyNotFoundException there.
        /// </summary>
        private readonly Dictionary<PhonemeType, DetectionAlgorithmParameter> _algorithmParameters;
        private int _maxReversalsPerPhoneme;
        private bool _allTestPhonemesTerminated;
        /// <summary>
        /// Last non-null stored level across all phonemes. Zero means not yet set, so a real level
        /// of 0 is treated as unset and gets no start offset.
        /// </summary>
        private int _lastVolumeLevel;
        /// <summary>
        /// Set by FinishSequence; from then on items get null levels and the next stored result of
        /// each running phoneme ends it.
        /// </summary>
        private bool _terminateShortInitiated;
        /// <summary>
        /// Until this many types are registered, the all-terminated flag is not set.
        /// </summary>
        private int _numberOfTestPhonemes;
        /// <summary>
        /// For both mute counters: 0 means armed, 1 or more counts empty items passed over since
        /// the trigger, and -1 means done until a new phoneme type resets the counter to 0.
        /// </summary>
        private int _counterForMuteAfterFirstDetect;
        private int _counterForMuteAfterLevelAtMinimum;

        /// <summary>
        /// Works on the item in place and returns the same object. Order matters: mute handling,
        /// then the fixed-level shortcut, then registration of a new type, then stepping and
        /// clamping.
        /// </summary>
        public IDetectionItem CalculateNextItem(IDetectionItem current)
        {
            if (this._counterForMuteAfterFirstDetect > 0 && 
                current.PhonemeType == PhonemeType.Empty)
            {
                // Random.Next(n) returns 0 to n-1. With position 4, the test passes for rand 1, 2
                // or 3. The counter starts at 1 and rises on each miss, so by the fourth empty
                // item it equals 4 and forces the mute.
                var rand = this._random.Next(this._positionOfMuteAfterFirstDetect);
                if (this._counterForMuteAfterFirstDetect > 0 && 
                    (rand >= 1.0 / this._positionOfMuteAfterFirstDetect ||
                     this._counterForMuteAfterFirstDetect == this._positionOfMuteAfterFirstDetect))
                {
                    // The item is returned without any level processing, and no further mute fires
                    // until a new phoneme type re-arms the counter.
                    this._counterForMuteAfterFirstDetect = -1;
                    current.IsToBePresented = true;
                    return current;
                }
                // Not chosen: the empty item goes on through the normal steps below.
                this._counterForMuteAfterFirstDetect += 1;
            }

            if (this._counterForMuteAfterLevelAtMinimum > 0 && 
                current.PhonemeType == PhonemeType.Empty)
            {
                // Same scheme after a stop at the lower bound, but the test is strict: with
                // position 4, only rand 2 or 3 passes before the counter forces it.
                var rand = this._random.Next(this._positionOfMuteAfterLevelAtMinimum);
                if (this._counterForMuteAfterLevelAtMinimum > 0 && 
                    (rand > 1.0 / this._positionOfMuteAfterLevelAtMinimum ||
                     this._counterForMuteAfterLevelAtMinimum == this._positionOfMuteAfterLevelAtMinimum))
                {
                    this._counterForMuteAfterLevelAtMinimum = -1;
                    current.IsToBePresented = true;
                    return current;
                }
                this._counterForMuteAfterLevelAtMinimum += 1;
            }

            // A range that collapses to its default level means a fixed level, so the staircase is
            // skipped; StoreActualResult ignores such items the same way.
            if (current.VolumeLevel != null && 
                current.LevelInfo.Range.MinValue == current.LevelInfo.Default &&
                current.LevelInfo.Range.MaxValue == current.LevelInfo.Default)
            {
                return current;
            }

            // First item of this type: start at the previous phoneme's last stored level plus the
            // offset (last 40, offset 10 gives 50), and re-arm both mute counters.
            if (!this._algorithmParameters.ContainsKey(current.PhonemeType))
            {
                if (this._lastVolumeLevel > 0)
                {
                    current.VolumeLevel = this._lastVolumeLevel + this._startVolumeOffset;
                }
                this._counterForMuteAfterFirstDetect = 0;
                this._counterForMuteAfterLevelAtMinimum = 0;
                var param = new DetectionAlgorithmParameter(
                    current.VolumeLevel, this._initialStepSize, current.NumOfPresentations);
                this._algorithmParameters.Add(current.PhonemeType, param);
            }

            if (this._lastVolumeLevel == 0 && current.VolumeLevel != null)
            {
                this._lastVolumeLevel = current.VolumeLevel.Value;
            }

            // && binds tighter than ||, so the level is cleared after FinishSequence or once every
            // test phoneme has terminated; the first clause only touches a level that is already
            // null.
            if (!this._isSimpleSequence && current.VolumeLevel == null ||
                this._allTestPhonemesTerminated || this._terminateShortInitiated)
            {
                current.VolumeLevel = null;
            }

            // CalculateVolumeLevel assigns VolumeLevel itself, so in this mode the value set above
            // is replaced by the phoneme's next step, or by null once its last item has been
            // calculated.
            if (!this._isSimpleSequence)
            {
                this.CalculateVolumeLevel(ref current);
            }

            // Final clamp to the item's range, e.g. 105 in 0..100 becomes 100; unlike
            // LimitVolumeLevel, it changes no bound counters.
            if (current.LevelInfo.Range != null && current.VolumeLevel != null)
            {
                current.VolumeLevel = Math.Max(current.VolumeLevel.Value, current.LevelInfo.Range.MinValue);
                current.VolumeLevel = Math.Min(current.VolumeLevel.Value, current.LevelInfo.Range.MaxValue);
            }

            return current;
        }

        /// <summary>
        /// Returns true only on the call that ends this phoneme's search. Later calls for an ended
        /// phoneme return false, because HasTerminated is tested first.
        /// </summary>
        public bool StoreActualResult(IDetectionItem current)
        {
            if (current.VolumeLevel != null &&
                current.LevelInfo.Range.MinValue == current.LevelInfo.Default &&
                current.LevelInfo.Range.MaxValue == current.LevelInfo.Default)
            {
                return false;
            }

            var result = false;

            // Updating first lets the stop tests below see counts that include this answer.
            this._algorithmParameters[current.PhonemeType].UpdateParameters(
                current.VolumeLevel,
                current.UserReaction.IsDetected,
                this._equalAnswersUntilStepSizeDoubles,
                this._stepDecreaseFactorOnTurningPoint);

            // A detection arms the random mute in CalculateNextItem (0 becomes 1); a miss while
            // the mute is pending cancels it (-1).
            if (current.UserReaction.IsDetected)
            {
                if (this._counterForMuteAfterFirstDetect == 0)
                {
                    this._counterForMuteAfterFirstDetect += 1;
                }
            }
            else
            {
                if (this._counterForMuteAfterFirstDetect > 0)
                {
                    this._counterForMuteAfterFirstDetect = -1;
                }
            }

            // Stops on any of five conditions: stored levels reach the smaller of the trial limit
            // and NumOfPresentations (limit 20 with 12 presentations stops after 12); reversals
            // reach the current limit; a detection while stuck at the lower bound; a miss while
            // stuck at the upper bound; or a requested short finish.
            if (!this._algorithmParameters[current.PhonemeType].HasTerminated &&
                (this._algorithmParameters[current.PhonemeType].HistoryVolumeLevels.Count >= Math.Min(this._maxTrialsPerPhoneme, this._algorithmParameters[current.PhonemeType].NumOfPresentations) ||
                this._algorithmParameters[current.PhonemeType].HistoryReversalVolumeLevels.Count >= this._maxReversalsPerPhoneme ||
                (this._algorithmParameters[current.PhonemeType].CurrentVolumeLevelAtMinCount >= this._maxAtLowerLimit && current.UserReaction.IsDetected) ||
                (this._algorithmParameters[current.PhonemeType].CurrentVolumeLevelAtMaxCount >= this._maxAtUpperLimit && !current.UserReaction.IsDetected) || 
                this._terminateShortInitiated)
                )
            {
                // The reason follows a fixed priority that ignores the answer, so an upper-bound
                // count at its limit is reported even when another condition caused the stop.
                if (this._algorithmParameters[current.PhonemeType].CurrentVolumeLevelAtMaxCount >= this._maxAtUpperLimit)
                {
                    current.TerminationReason = DetectionTerminationType.MaxAtUpperLimit;
                }
                else if (this._algorithmParameters[current.PhonemeType].CurrentVolumeLevelAtMinCount >= this._maxAtLowerLimit)
                {
                    current.TerminationReason = DetectionTerminationType.MaxAtLowerLimit;
                    // Stopping on a detection at the lower bound arms the lower-bound mute and
                    // cancels the first-detect mute, so only the former can fire.
                    if (this._counterForMuteAfterLevelAtMinimum == 0 && current.UserReaction.IsDetected)
                    {
                        this._counterForMuteAfterLevelAtMinimum += 1;
                        this._counterForMuteAfterFirstDetect = -1;
                    }
                }
                else if (this._algorithmParameters[current.PhonemeType].HistoryReversalVolumeLevels.Count >= this._maxReversalsPerPhoneme)
                {
                    current.TerminationReason = DetectionTerminationType.TurningPoint;
                }
                else if (this._algorithmParameters[current.PhonemeType].HistoryVolumeLevels.Count >= Math.Min(this._maxTrialsPerPhoneme, this._algorithmParameters[current.PhonemeType].NumOfPresentations))
                {
                    current.TerminationReason = DetectionTerminationType.NumberOfPresentation;
                }
                else if (this._terminateShortInitiated)
                {
                    current.TerminationReason = DetectionTerminationType.TurningPointShort;
                }

                this._algorithmParameters[current.PhonemeType].HasTerminated = true;

                result = true;

                // Recomputes the all-terminated flag. With fewer types registered than announced,
                // e.g. 2 of 3, the loop breaks at once and leaves the flag as it was.
                foreach (var algo in this._algorithmParameters)
                {
                    if (this._numberOfTestPhonemes > this._algorithmParameters.Count)
                    {
                        break;
                    }
                    this._allTestPhonemesTerminated = true;
                    if (!algo.Value.HasTerminated)
                    {
                        this._allTestPhonemesTerminated = false;
                        break;
                    }
                }
            }

            // Kept as the start point for the next new phoneme type.
            if (current.VolumeLevel != null)
            {
                this._lastVolumeLevel = current.VolumeLevel.Value;
            }
            return result;
        }

        public void SetMaxReversalsPerPhoneme(bool isExact)
        {
            // The chosen limit applies to phonemes still running and can change mid-sequence.
            this._maxReversalsPerPhoneme = isExact ? this._exactReversalsPerPhoneme : this._shortReversalsPerPhoneme;
        }

        public void SetNumberOfTestPhonemes(int numberOfTestPhonemes)
        {
            this._numberOfTestPhonemes = numberOfTestPhonemes;
        }

        /// <summary>
        /// A phoneme stuck at either bound counts as the short reversal quota; the others count
        /// their recorded reversals. With quota 4, one phoneme at the upper bound with 2 reversals
        /// and one with 6 reversals give 4 + 6 = 10.
        /// </summary>
        public int GetTotalReversalsDone()
        {
            var result = 0;
            if (this._algorithmParameters != null)
            {
                foreach (var algo in this._algorithmParameters)
                {
                    if (algo.Value.CurrentVolumeLevelAtMaxCount >= this._maxAtUpperLimit ||
                        algo.Value.CurrentVolumeLevelAtMinCount >= this._maxAtLowerLimit)
                    {
                        result += this._shortReversalsPerPhoneme;
                    }
                    else
                    {
                        result += algo.Value.HistoryReversalVolumeLevels.Count;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True only if at least one phoneme is registered and every one is either stuck at a bound
        /// or has at least the short reversal count.
        /// </summary>
        public bool IsShortCriteriaFulfilled()
        {
            if (this._algorithmParameters != null && this._algorithmParameters.Count > 0)
            {
                foreach (var algo in this._algorithmParameters)
                {
                    if (algo.Value.CurrentVolumeLevelAtMaxCount < this._maxAtUpperLimit &&
                        algo.Value.CurrentVolumeLevelAtMinCount < this._maxAtLowerLimit &&
                        algo.Value.HistoryReversalVolumeLevels.Count < this._shortReversalsPerPhoneme)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public void FinishSequence()
        {
            // After this, the next StoreActualResult for each running phoneme ends it, with reason
            // TurningPointShort if no higher-priority reason applies.
            this._terminateShortInitiated = true;
        }

        private void CalculateVolumeLevel(ref IDetectionItem current)
        {
            double newVolumeLevel = this._algorithmParameters[current.PhonemeType].LastVolumeLevel;
            // No stored answer yet: present the start level, clamped through LimitVolumeLevel,
            // which already counts it toward the bound counters.
            if (this._algorithmParameters[current.PhonemeType].HistoryVolumeLevels.Count == 0)
            {
                newVolumeLevel = this._algorithmParameters[current.PhonemeType].LimitVolumeLevel(
                    newVolumeLevel + 0.5,
                    current.LevelInfo.Range.MinValue,
                    current.LevelInfo.Range.MaxValue);
                current.VolumeLevel = (int)newVolumeLevel;
                return;
            }

            // A terminated phoneme gets one more calculated item (below); after that, every item
            // for it gets a null level.
            if (this._algorithmParameters[current.PhonemeType].HasTerminated &&
                this._algorithmParameters[current.PhonemeType].HasCalculatedLastItem)
            {
                current.VolumeLevel = null;
                return;
            }
            
            // Negative only after enough consecutive correct answers, positive after a miss, and 0
            // otherwise.
            var stepUpUpOrDown = this._algorithmParameters[current.PhonemeType].GetStepUpOrDown(
                this._numberOfCorrectAnswersUntilDown,
                this._stepUpAfterWrongAnswer,
                this._stepDownAfterCorrectAnswer);

            // A step below the minimum is raised to it with its sign kept, e.g. -1.5 with minimum
            // 2 becomes -2. Math.Sign(0) is 0, so a zero step stays zero.
            if (Math.Abs(stepUpUpOrDown) < this._minStepSize)
            {
                stepUpUpOrDown = this._minStepSize * Math.Sign(stepUpUpOrDown);
            }

            newVolumeLevel += stepUpUpOrDown;

            // The 0.5 shift and the (int) cast below round non-negative levels: 37.6 + 0.5 = 38.1
            // gives 38. Bounds are tested on the shifted value, so with minimum 10 a level of 9.6
            // becomes 10.1, isn't counted at the bound, yet truncates to 10.
            newVolumeLevel = this._algorithmParameters[current.PhonemeType].LimitVolumeLevel(
                newVolumeLevel + 0.5,
                current.LevelInfo.Range.MinValue,
                current.LevelInfo.Range.MaxValue);

            // This extra item after termination carries a computed level but is marked not to be
            // presented.
            if (this._algorithmParameters[current.PhonemeType].HasTerminated)
            {
                this._algorithmParameters[current.PhonemeType].HasCalculatedLastItem = true;
                current.IsToBePresented = false;
            }

            current.VolumeLevel = (int)newVolumeLevel;
        }
    }

    /// <summary>
    /// Staircase state for one phoneme type: step size, runs of equal and correct answers, every
    /// stored level, levels where the answer flipped, and consecutive bound hits.
    /// </summary>
    public class DetectionAlgorithmParameter
    {
        public DetectionAlgorithmParameter(int? currentVolumeLevel, double currentStepSize, int numOfPresentations)
        {
            // A null start level leaves the last level at 0, so the first calculated item starts
            // from 0, clamped to the range.
            if (currentVolumeLevel != null)
            {
                this._lastVolumeLevel = currentVolumeLevel.Value;
            }
            this._currentStepSize = currentStepSize;
            this.HasTerminated = false;
            this.HasCalculatedLastItem = false;
            this._numOfPresentations = numOfPresentations;
            this._historyVolumeLevels = new List<double>();
            this._historyReversalVolumeLevels = new List<double>();
        }

        private int _lastVolumeLevel;
        /// <summary>
        /// Defaults to false; the first answer is never a reversal, because UpdateParameters checks
        /// for an empty history.
        /// </summary>
        private bool _lastAnswerWasCorrect;
        private double _currentStepSize;
        private int _sameAnswerCount;
        private int _answerCorrectSequenceCount;
        private int _currentVolumeLevelAtMaxCount;
        private int _currentVolumeLevelAtMinCount;
        private readonly List<double> _historyVolumeLevels;
        private readonly List<double> _historyReversalVolumeLevels;
        private readonly int _numOfPresentations;

        /// <summary>
        /// Must run once per stored answer before GetStepUpOrDown, which reads the last answer and
        /// the correct-answer run set here.
        /// </summary>
        public void UpdateParameters(
            int? currentVolumeLevel, 
            bool answerIsCorrect, 
            int equalAnswersUntilStepSizeDoubles, 
            double stepDecreaseFactorOnTurningPoint)
        {
            // Same answer as before, or the first answer. The history grows only for non-null
            // levels, so with null levels every answer lands here as a first answer.
            if (answerIsCorrect == this._lastAnswerWasCorrect ||
                this._historyVolumeLevels.Count == 0)
            {
                if (this._historyVolumeLevels.Count != 0)
                {
                    this._sameAnswerCount += 1;
                }
                if (answerIsCorrect)
                {
                    this._answerCorrectSequenceCount += 1;
                }
                // With a threshold of 3, four equal answers in a row double the step: the first
                // doesn't count, and the next three bring the count to 3.
                if (this._sameAnswerCount >= equalAnswersUntilStepSizeDoubles)
                {
                    this._currentStepSize *= 2;
                    this._sameAnswerCount = 0;
                }
            }
            else
            {
                // The answer flipped, so this is a reversal: the runs restart, the step shrinks (8
                // with factor 0.5 becomes 4), and the level is recorded toward the reversal limit.
                this._sameAnswerCount = 0;
                this._answerCorrectSequenceCount = answerIsCorrect ? 1 : 0;
                this._currentStepSize *= stepDecreaseFactorOnTurningPoint;
                if (currentVolumeLevel != null)
                {
                    this._historyReversalVolumeLevels.Add(currentVolumeLevel.Value);
                }
            }
            if (currentVolumeLevel != null)
            {
                this._lastVolumeLevel = currentVolumeLevel.Value;
                this._historyVolumeLevels.Add(currentVolumeLevel.Value);
            }

            this._lastAnswerWasCorrect = answerIsCorrect;
        }

        /// <summary>
        /// A down step resets the correct-answer run. With 2 required, two correct answers give
        /// -size times the down factor, and a third correct answer then gives 0.
        /// </summary>
        public double GetStepUpOrDown(
            int numberOfCorrectAnswersUntilDown, 
            double stepUpAfterWrongAnswer,
            double stepDownAfterCorrectAnswer)
        {
            var result = 0.0;
            if (this._lastAnswerWasCorrect)
            {
                if (this._answerCorrectSequenceCount >= numberOfCorrectAnswersUntilDown)
                {
                    result = this._currentStepSize * stepDownAfterCorrectAnswer * -1;
                    this._answerCorrectSequenceCount = 0;
                }
            }
            else
            {
                result = this._currentStepSize * stepUpAfterWrongAnswer;
            }
            return result;
        }

        /// <summary>
        /// Clamps to min..max and counts consecutive calls that hit each bound; a call inside the
        /// range resets that count. With min 0, the values -1, -0.5 and 3 give min counts 1, 2, 0.
        /// </summary>
        public double LimitVolumeLevel(double volumeLevel, int minValue, int maxValue)
        {
            var result = volumeLevel;
            if (volumeLevel <= minValue)
            {
                result = minValue;
                this._currentVolumeLevelAtMinCount += 1;
            }
            else
            {
                this._currentVolumeLevelAtMinCount = 0;
            }
            if (volumeLevel >= maxValue)
            {
                result = maxValue;
                this._currentVolumeLevelAtMaxCount += 1;
            }
            else
            {
                this._currentVolumeLevelAtMaxCount = 0;
            }
            return result;
        }

        public int LastVolumeLevel
        {
            get { return this._lastVolumeLevel; }
        }

        public int CurrentVolumeLevelAtMaxCount
        {
            get { return this._currentVolumeLevelAtMaxCount; }
        }

        public int CurrentVolumeLevelAtMinCount
        {
            get { return this._currentVolumeLevelAtMinCount; }
        }

        public List<double> HistoryVolumeLevels
        {
            // Returns the stored list itself, so any change a caller makes alters the counts used
            // for termination.
            get { return this._historyVolumeLevels; }
        }

        public List<double> HistoryReversalVolumeLevels
        {
            get { return this._historyReversalVolumeLevels; }
        }

        /// <summary>
        /// Set by DetectionAlgorithm once a stop condition is met; nothing in this class resets it.
        /// </summary>
        public bool HasTerminated { get; set; }

        public bool HasCalculatedLastItem { get; set; }

        public int NumOfPresentations
        {
            get { return this._numOfPresentations; }
        }
    }
}
