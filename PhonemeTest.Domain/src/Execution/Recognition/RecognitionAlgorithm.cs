/*
 * Adaptively chooses the presentation level of each speech item and decides when each logatome
 * type's measurement ends. CalculateNextItem prepares an item before it is played: it registers a
 * RecognitionAlgorithmParameter per test logatome type, caps guarded levels against the highest
 * level stored so far, computes Auto levels from the per-type staircase, and clamps them to the
 * item's range. StoreActualResult takes the answer afterwards: it feeds the staircase or the level
 * history, checks the termination rules, records a reason, and raises _lastVolumeLevel.
 * FinishSequence, IsShortCriteriaFulfilled and GetTotalReversalsDone let a caller end the run
 * early once enough reversals or limit hits are reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    public class RecognitionAlgorithm : IRecognitionAlgorithm
    {
        private readonly bool _isSimpleSequence;
        private readonly int _initialStepSize;
        private readonly int _minStepSize;
        private readonly double _stepUpAfterWrongAnswer;
        private readonly double _stepDownAfterCorrectAnswer;
        private readonly int _equalAnswersUntilStepSizeDoubles;
        private readonly int _numberOfCorrectAnswersUntilDown;
        private readonly double _stepDecreaseFactorOnTurningPoint;
        private readonly int _maxTrialsPerLogatome;
        private readonly int _exactReversalsPerLogatome;
        private readonly int _shortReversalsPerLogatome;
        private readonly int _maxAtLimit;
        private readonly int _maxAtLimitShort;
        private readonly int _maxVolumeLevelDifferenceToLastStimulus;
        /// <summary>
        /// One staircase state per logatome type, created on the first test item of that type in
        /// CalculateNextItem. StoreActualResult and CalculateVolumeLevel index it directly, so a
        /// type that was never registered there throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<LogatomeType, RecognitionAlgorithmParameter> _algorithmParameters;
        /// <summary>
        /// Reversal count that ends a logatome type; both the constructor and
        /// SetMaxReversalsPerLogatome set it to the exact reversal count.
        /// </summary>
        private int _maxReversalsPerLogatome;
        /// <summary>
        /// Set once at least _numberOfTestLogatomes types are registered and each of them has
        /// terminated; from then on the guarded level types get a null level.
        /// </summary>
        private bool _allTestLogatomesTerminated;
        /// <summary>
        /// Highest level stored so far. The first non-null level seeds it, and only
        /// StoreActualResult raises it; CalculateNextItem caps the next guarded level against it.
        /// </summary>
        private int _lastVolumeLevel;
        /// <summary>
        /// Set by FinishSequence; every type then ends at its next stored result, and guarded
        /// levels become null.
        /// </summary>
        private bool _terminateShortInitiated;
        private int _numberOfTestLogatomes;
        private readonly bool _isExact;
        /// <summary>
        /// Final level used for a type that ends with DetectedForSure.
        /// </summary>
        private Dictionary<LogatomeType, int> _detectionThresholds;

        /// <summary>
        /// Simple-sequence mode has no staircase: all numeric settings stay zero, and
        /// CalculateNextItem applies only the level cap and the range clamp.
        /// </summary>
        public RecognitionAlgorithm()
        {
            _isSimpleSequence = true;
            _algorithmParameters = new Dictionary<LogatomeType, RecognitionAlgorithmParameter>();
        }

        public RecognitionAlgorithm(int initialStepSize, int minStepSize, double stepUpAfterWrongAnswer, double stepDownAfterCorrectAnswer, int equalAnswersUntilStepSizeDoubles,
            int numberOfCorrectAnswersUntilDown, double stepDecreaseFactorOnTurningPoint, int maxTrialsPerLogatome, int exactReversalsPerLogatome,
            int shortReversalsPerLogatome, int maxAtLimit, int maxVolumeLevelDifferenceToLastStimulus, bool isExact, Dictionary<LogatomeType, int> detectionThresholds)
        {
            _initialStepSize = initialStepSize;
            _minStepSize = minStepSize;
            _stepUpAfterWrongAnswer = stepUpAfterWrongAnswer;
            _stepDownAfterCorrectAnswer = stepDownAfterCorrectAnswer;
            _equalAnswersUntilStepSizeDoubles = equalAnswersUntilStepSizeDoubles;
            _numberOfCorrectAnswersUntilDown = numberOfCorrectAnswersUntilDown;
            _stepDecreaseFactorOnTurningPoint = stepDecreaseFactorOnTurningPoint;
            _maxTrialsPerLogatome = maxTrialsPerLogatome;
            _exactReversalsPerLogatome = exactReversalsPerLogatome;
            _shortReversalsPerLogatome = shortReversalsPerLogatome;
            _maxAtLimit = maxAtLimit;
            // The short-run limit-hit threshold equals the normal one.
            _maxAtLimitShort = _maxAtLimit;
            _maxVolumeLevelDifferenceToLastStimulus = maxVolumeLevelDifferenceToLastStimulus;
            _isSimpleSequence = false;
            _isExact = isExact;
            _detectionThresholds = detectionThresholds;
            _maxReversalsPerLogatome = _exactReversalsPerLogatome;
            _algorithmParameters = new Dictionary<LogatomeType, RecognitionAlgorithmParameter>();
            _allTestLogatomesTerminated = false;
            _terminateShortInitiated = false;
        }

        /// <summary>
        /// Prepares current for presentation and returns the same object with its VolumeLevel
        /// changed; null means no level is to be played. For each test item this must run before
        /// StoreActualResult, because this is where a logatome type gets its state.
        /// </summary>
        public IRecognitionItem CalculateNextItem(IRecognitionItem current)
        {
            // Only the first non-null level seeds the cap reference; later raises happen in
            // StoreActualResult.
            if (_lastVolumeLevel == 0 && current.VolumeLevel != null)
            {
                _lastVolumeLevel = (int)current.VolumeLevel;
            }

            if (current.IsTestItem && !_algorithmParameters.ContainsKey(current.LogatomeType))
            {
                // The item's own level and the initial step size seed the staircase;
                // NumOfPresentations later bounds the trial count.
                _algorithmParameters.Add(current.LogatomeType, new RecognitionAlgorithmParameter(current.VolumeLevel, _initialStepSize, current.NumOfPresentations));
            }

            // Early termination for short test
            if (_isSimpleSequence || (current.VolumeLevel != null && (current.LevelType == RecognitionVolumeLevelType.RelativeToThreshold || current.LevelType == RecognitionVolumeLevelType.Random ||
                current.LevelType == RecognitionVolumeLevelType.Fixed || current.LevelType == RecognitionVolumeLevelType.Auto)))
            {
                // Once the run is finishing, these level types get no level.
                if (_allTestLogatomesTerminated || _terminateShortInitiated)
                {
                    current.VolumeLevel = null;
                }
                else if (_lastVolumeLevel < current.VolumeLevel + _maxVolumeLevelDifferenceToLastStimulus)
                {
                    // Keeps the level no more than the allowed difference above the highest level
                    // stored so far. Example: last 50, difference 10, requested 70 gives 60;
                    // requested 55 stays 55.
                    current.VolumeLevel = Math.Min((int)current.VolumeLevel, _lastVolumeLevel + _maxVolumeLevelDifferenceToLastStimulus);
                }
            }

            var lastItemCalculated = false;
            if (!_isSimpleSequence && current.LevelType == RecognitionVolumeLevelType.Auto)
            {
                // Auto levels come from the staircase; true means the final DetectedForSure level
                // was set and must not be clamped.
                lastItemCalculated = CalculateVolumeLevel(ref current);
            }

            if (!lastItemCalculated && current.LevelInfo.Range != null && current.VolumeLevel != null)
            {
                // Clamps into the item's range. This is skipped for a DetectedForSure final level,
                // so the detection threshold passes unchanged.
                current.VolumeLevel = Math.Max((int)current.VolumeLevel, current.LevelInfo.Range.MinValue);
                current.VolumeLevel = Math.Min((int)current.VolumeLevel, current.LevelInfo.Range.MaxValue);
            }

            return current;
        }

        /// <summary>
        /// Records the answer to an item prepared by CalculateNextItem. Returns true only when this
        /// call ends the item's logatome type; other level types skip straight to the
        /// _lastVolumeLevel update and return false.
        /// </summary>
        public bool StoreActualResult(IRecognitionItem current)
        {
            bool returnValue = false;

            //store actual values
            if (current.LevelType == RecognitionVolumeLevelType.Auto ||
                current.LevelType == RecognitionVolumeLevelType.TestRelativeToThreshold ||
                current.LevelType == RecognitionVolumeLevelType.TestRelativeToLowestThreshold ||
                current.LevelType == RecognitionVolumeLevelType.TestFixed ||
                current.LevelType == RecognitionVolumeLevelType.TestRelativeToHighestThreshold ||
                current.LevelType == RecognitionVolumeLevelType.TestRandom)
            {
                if (current.LevelType == RecognitionVolumeLevelType.Auto)
                {
                    // Auto answers drive the staircase: reversal detection, step doubling or
                    // shrinking, and the histories.
                    _algorithmParameters[current.LogatomeType].UpdateParameters(current.VolumeLevel, current.UserReaction.IsCorrect, _equalAnswersUntilStepSizeDoubles,
                    _stepDecreaseFactorOnTurningPoint);
                }
                else
                {
                    // Fixed, random and threshold-based test levels are only logged, so the trial
                    // count can end them; this path adds nothing to HistoryAnswers.
                    _algorithmParameters[current.LogatomeType].HistoryVolumeLevels.Add((double)current.VolumeLevel);
                }
                // Outside exact mode, an upper-limit stop needs no wrong answer; in exact mode it
                // does.
                var isFalseReactionAfterClick = !_isExact || !current.UserReaction.IsCorrect;

                //Terminate test termination process: all also the last item is calculated
                if (!_algorithmParameters[current.LogatomeType].HasTerminated && (_algorithmParameters[current.LogatomeType].HistoryVolumeLevels.Count >= Math.Min(_maxTrialsPerLogatome, _algorithmParameters[current.LogatomeType].NumOfPresentations) ||
                    _algorithmParameters[current.LogatomeType].HistoryReversalVolumeLevels.Count >= _maxReversalsPerLogatome ||
                    (_algorithmParameters[current.LogatomeType].CurrentVolumeLevelAtMinCount >= _maxAtLimit && current.UserReaction.IsCorrect) ||
                    (_algorithmParameters[current.LogatomeType].CurrentVolumeLevelAtMaxCount >= _maxAtLimit && isFalseReactionAfterClick) ||
                    _terminateShortInitiated))
                {
                    // A type ends on the first of these: trials reach the lower of max trials and
                    // its presentations, enough reversals, enough lower-limit hits with a correct
                    // answer, enough upper-limit hits with isFalseReactionAfterClick, or
                    // FinishSequence. HasTerminated stops a later call from ending it again. Exact
                    // mode names the reason in the order reversals, trial count, lower limit,
                    // upper limit, short finish.
                    if (_isExact)
                    {
                        if (_algorithmParameters[current.LogatomeType].HistoryReversalVolumeLevels.Count >= _maxReversalsPerLogatome)
                        {
                            current.TerminationReason = RecognitionTerminationType.TurningPoint;
                        }
                        else if (_algorithmParameters[current.LogatomeType].HistoryVolumeLevels.Count >= Math.Min(_maxTrialsPerLogatome, _algorithmParameters[current.LogatomeType].NumOfPresentations))
                        {
                            current.TerminationReason = RecognitionTerminationType.NumberOfPresentation;
                        }
                        else if (_algorithmParameters[current.LogatomeType].CurrentVolumeLevelAtMinCount >= _maxAtLimit)
                        {
                            current.TerminationReason = RecognitionTerminationType.MaxAtLowerLimit;
                        }
                        else if (_algorithmParameters[current.LogatomeType].CurrentVolumeLevelAtMaxCount >= _maxAtLimit)
                        {
                            current.TerminationReason = RecognitionTerminationType.MaxAtUpperLimit;
                        }
                        else if (_terminateShortInitiated)
                        {
                            current.TerminationReason = RecognitionTerminationType.TurningPointShort;
                        }
                    }
                    else
                    {
                        // Non-exact mode names the reason in the order reversals, lower limit,
                        // upper limit, trial count, short finish; the answer pattern below may
                        // override it.
                        if (_algorithmParameters[current.LogatomeType].HistoryReversalVolumeLevels.Count >= _maxReversalsPerLogatome)
                        {
                            current.TerminationReason = RecognitionTerminationType.TurningPoint;
                        }
                        else if (_algorithmParameters[current.LogatomeType].CurrentVolumeLevelAtMinCount >= _maxAtLimit)
                        {
                            current.TerminationReason = RecognitionTerminationType.MaxAtLowerLimit;
                        }
                        else if (_algorithmParameters[current.LogatomeType].CurrentVolumeLevelAtMaxCount >= _maxAtLimit)
                        {
                            current.TerminationReason = RecognitionTerminationType.MaxAtUpperLimit;
                        }
                        else if (_algorithmParameters[current.LogatomeType].HistoryVolumeLevels.Count >= Math.Min(_maxTrialsPerLogatome, _algorithmParameters[current.LogatomeType].NumOfPresentations))
                        {
                            current.TerminationReason = RecognitionTerminationType.NumberOfPresentation;
                        }
                        else if (_terminateShortInitiated)
                        {
                            current.TerminationReason = RecognitionTerminationType.TurningPointShort;
                        }

                        // Builds the Auto answer history as a string with '1' per correct and '0'
                        // per wrong answer, e.g. correct, wrong, correct gives "101".
                        string answers = "";
                        for (int i = 0; i < _algorithmParameters[current.LogatomeType].HistoryAnswers.Count; i++)
                        {
                            if (_algorithmParameters[current.LogatomeType].HistoryAnswers[i])
                            {
                                answers += "1";
                            }
                            else
                            {
                                answers += "0";
                            }
                        }
                        // Only these exact short histories replace the reason chosen above; any
                        // other pattern keeps it.
                        switch (answers)
                        {
                            case "011":
                            case "010":
                            case "001":
                            case "1001":
                            case "1010":
                                current.TerminationReason = RecognitionTerminationType.NotEnoughLogatomesCorrect;
                                break;
                            case "1011":
                                current.TerminationReason = RecognitionTerminationType.NotEnoughBaseLogatomesCorrect;
                                break;
                            case "11":
                                current.TerminationReason = RecognitionTerminationType.DetectedForSure;
                                break;
                        }
                    }

                    // Stored on the type so that CalculateVolumeLevel can pick the final level for
                    // DetectedForSure.
                    _algorithmParameters[current.LogatomeType].TerminationReason = current.TerminationReason;
                    _algorithmParameters[current.LogatomeType].HasTerminated = true;
                    returnValue = true;

                    // Recomputes _allTestLogatomesTerminated. While fewer types are registered
                    // than SetNumberOfTestLogatomes announced, the loop breaks on its first pass
                    // and the flag keeps its value.
                    foreach (var algorithmParameter in _algorithmParameters)
                    {
                        if (_numberOfTestLogatomes > _algorithmParameters.Count)
                        {
                            break;
                        }

                        _allTestLogatomesTerminated = true;
                        if (!algorithmParameter.Value.HasTerminated)
                        {
                            _allTestLogatomesTerminated = false;
                            break;
                        }
                    }
                }
            }

            // Only ever raises the cap reference, so it tracks the highest level stored so far.
            if (current.VolumeLevel != null && current.VolumeLevel > _lastVolumeLevel)
            {
                _lastVolumeLevel = (int)current.VolumeLevel;
            }

            return returnValue;
        }

        /// <summary>
        /// Resets the reversal limit to the exact count.
        /// </summary>
        public void SetMaxReversalsPerLogatome(bool isExact)
        {
            _maxReversalsPerLogatome = _exactReversalsPerLogatome;
        }

        /// <summary>
        /// Number of test logatome types expected; until that many are registered, all-terminated
        /// is not declared.
        /// </summary>
        public void SetNumberOfTestLogatomes(int numberOfTestLogatomes)
        {
            _numberOfTestLogatomes = numberOfTestLogatomes;
        }

        /// <summary>
        /// Sums reversals over the registered types, but counts a type held at a limit for
        /// _maxAtLimitShort calls as _shortReversalsPerLogatome. Example: short count 4, one type
        /// with 2 reversals and one held at the maximum gives 6.
        /// </summary>
        public int GetTotalReversalsDone()
        {
            var totalReversalsDone = 0;
            if (_algorithmParameters != null)
            {
                foreach (var logatomeParameters in _algorithmParameters)
                {
                    if (logatomeParameters.Value.CurrentVolumeLevelAtMaxCount >= _maxAtLimitShort || logatomeParameters.Value.CurrentVolumeLevelAtMinCount >= _maxAtLimitShort)
                    {
                        totalReversalsDone += _shortReversalsPerLogatome;
                    }
                    else
                    {
                        totalReversalsDone += logatomeParameters.Value.HistoryReversalVolumeLevels.Count;
                    }
                }
            }
            return totalReversalsDone;
        }

        /// <summary>
        /// True only when at least one type is registered and each type has either hit a limit
        /// _maxAtLimitShort times in a row or has at least _shortReversalsPerLogatome reversals.
        /// </summary>
        public bool IsShortCriteriaFulfilled()
        {
            if (_algorithmParameters != null && _algorithmParameters.Count > 0)
            {
                foreach (var logatomeParameters in _algorithmParameters)
                {
                    if (!(logatomeParameters.Value.CurrentVolumeLevelAtMaxCount >= _maxAtLimitShort || logatomeParameters.Value.CurrentVolumeLevelAtMinCount >= _maxAtLimitShort || logatomeParameters.Value.HistoryReversalVolumeLevels.Count >= _shortReversalsPerLogatome))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the short ending: CalculateNextItem nulls guarded levels, and each type
        /// terminates at its next stored result with TurningPointShort unless another rule names
        /// the reason.
        /// </summary>
        public void FinishSequence()
        {
            _terminateShortInitiated = true;
        }

        /// <summary>
        /// Computes an Auto level from the type's staircase and returns true only for the final
        /// DetectedForSure level. The item's LevelInfo.Range must be set, because it is read here
        /// directly.
        /// </summary>
        private bool CalculateVolumeLevel(ref IRecognitionItem current)
        {
            double lastVolumeLevel = _algorithmParameters[current.LogatomeType].LastVolumeLevel;

            //first item of phoneme sequence; result limited
            if (_algorithmParameters[current.LogatomeType].HistoryVolumeLevels.Count == 0)
            {
                // The first presentation uses the seed level, clamped; LimitVolumeLevel also
                // counts a hit if the seed lies at a range end.
                lastVolumeLevel = _algorithmParameters[current.LogatomeType].LimitVolumeLevel(lastVolumeLevel, current.LevelInfo.Range.MinValue, current.LevelInfo.Range.MaxValue);
                current.VolumeLevel = (int)lastVolumeLevel;
                return false;
            }

            // After the final item has been computed once, the type gets no further level.
            if (_algorithmParameters[current.LogatomeType].HasTerminated && _algorithmParameters[current.LogatomeType].HasCalculatedLastItem)
            {
                current.VolumeLevel = null;
                return false;
            }

            double stepUpOrDown = _algorithmParameters[current.LogatomeType].GetStepUpOrDown(_numberOfCorrectAnswersUntilDown, _stepUpAfterWrongAnswer, _stepDownAfterCorrectAnswer);
            // Raises a small nonzero step to the minimum and keeps its sign: -1.5 with minimum 2
            // becomes -2. A zero step, from a correct run that is still too short, stays zero
            // because Math.Sign(0) is 0.
            if (Math.Abs(stepUpOrDown) < _minStepSize)
            {
                stepUpOrDown = _minStepSize * Math.Sign(stepUpOrDown);
            }

            lastVolumeLevel += stepUpOrDown;
            // Clamping counts the consecutive limit hits that the termination rules read.
            lastVolumeLevel = _algorithmParameters[current.LogatomeType].LimitVolumeLevel(lastVolumeLevel, current.LevelInfo.Range.MinValue, current.LevelInfo.Range.MaxValue);
            bool lastItemCalculated = false;

            // last item calculated; result limited
            if (_algorithmParameters[current.LogatomeType].HasTerminated)
            {
                // The first call after termination computes one last item, which is not presented;
                // a DetectedForSure type replaces that level with its detection threshold from the
                // constructor map.
                _algorithmParameters[current.LogatomeType].HasCalculatedLastItem = true;
                current.IsToBePresented = false;
                if (_algorithmParameters[current.LogatomeType].TerminationReason == RecognitionTerminationType.DetectedForSure)
                {
                    lastVolumeLevel = _detectionThresholds[current.LogatomeType];
                    lastItemCalculated = true;
                }
            }

            // Rounds half up for non-negative levels, e.g. 47.5 becomes 48.
            current.VolumeLevel = (int)(lastVolumeLevel + 0.5);
            return lastItemCalculated;
        }
    }
}
