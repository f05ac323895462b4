/*
 * Holds the adaptive staircase state of one logatome type for RecognitionAlgorithm.
 * UpdateParameters takes each Auto answer, detects reversals, grows or shrinks the step and
 * appends to the histories. GetStepUpOrDown then turns the current step and answer run into a
 * signed change, and LimitVolumeLevel clamps the new level while counting consecutive hits at each
 * range end. RecognitionAlgorithm reads the histories, limit counters and termination flags to
 * decide when the type ends.
 */
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    public class RecognitionAlgorithmParameter
    {
        private int _lastVolumeLevel;
        private bool _lastAnswerWasCorrect;
        private double _currentStepSize;
        /// <summary>
        /// Answers equal to the previous one since the last reversal or step doubling.
        /// </summary>
        private int _sameAnswerCount;
        /// <summary>
        /// Current run of correct answers; GetStepUpOrDown resets it when the run causes a step
        /// down.
        /// </summary>
        private int _answerCorrectSequenceCount;
        private int _currentVolumeLevelAtMaxCount;
        private int _currentVolumeLevelAtMinCount;
        private int _numOfPresentations;

        /// <summary>
        /// A null start level leaves the last level at zero.
        /// </summary>
        public RecognitionAlgorithmParameter(int? currentVolumeLevel, double currentStepSize, int numOfPresentations)
        {
            if (currentVolumeLevel != null)
            {
                _lastVolumeLevel = (int)currentVolumeLevel;
            }
            _currentStepSize = currentStepSize;
            HasTerminated = false;
            HasCalculatedLastItem = false;
            _numOfPresentations = numOfPresentations;
            HistoryVolumeLevels = new List<double>();
            HistoryAnswers = new List<bool>();
            HistoryReversalVolumeLevels = new List<double>();
        }

        public void UpdateParameters(int? currentVolumeLevel, bool answerIsCorrect, int equalAnswersUntilStepSizeDoubles, double stepDecreaseFactorOnTurningPoint)
        {
            // The first answer never counts as a reversal, because the history is still empty and
            // _lastAnswerWasCorrect starts false.
            if (answerIsCorrect == _lastAnswerWasCorrect || HistoryVolumeLevels.Count == 0)
            {
                if (HistoryVolumeLevels.Count != 0)
                {
                    _sameAnswerCount++;
                }
                if (answerIsCorrect)
                {
                    _answerCorrectSequenceCount++;
                }
                // Example: threshold 2, step 4, three correct answers: the counter goes 0, 1, 2,
                // and the step becomes 8 on the third answer.
                if (_sameAnswerCount >= equalAnswersUntilStepSizeDoubles)
                {
                    _currentStepSize *= 2;
                    _sameAnswerCount = 0;
                }
            }
            else
            {
                _sameAnswerCount = 0;
                _answerCorrectSequenceCount = (answerIsCorrect ? 1 : 0);
                // A reversal shrinks the step by the factor and logs the level at which it
                // happened.
                _currentStepSize *= stepDecreaseFactorOnTurningPoint;

                if (currentVolumeLevel != null)
                {
                    HistoryReversalVolumeLevels.Add((double)currentVolumeLevel);
                }
            }

            if (currentVolumeLevel != null)
            {
                _lastVolumeLevel = (int)currentVolumeLevel;
                HistoryVolumeLevels.Add((double)currentVolumeLevel);
            }
            _lastAnswerWasCorrect = answerIsCorrect;
            HistoryAnswers.Add(answerIsCorrect);
        }

        public double GetStepUpOrDown(int numberOfCorrectAnswersUntilDown, double stepUpAfterWrongAnswer, double stepDownAfterCorrectAnswer)
        {
            // Zero means no change: a correct run shorter than the threshold keeps the level.
            double stepUpOrDown = 0.0;

            if (_lastAnswerWasCorrect)
            {
                if (_answerCorrectSequenceCount >= numberOfCorrectAnswersUntilDown)
                {
                    // Example: step 4, down factor 0.5, two correct answers needed: the second
                    // correct answer gives -2 and restarts the run.
                    stepUpOrDown = _currentStepSize * stepDownAfterCorrectAnswer * -1;
                    _answerCorrectSequenceCount = 0;
                }
            }
            else
            {
                stepUpOrDown = _currentStepSize * stepUpAfterWrongAnswer;
            }

            return stepUpOrDown;
        }

        public double LimitVolumeLevel(double volumeLevel, int minValue, int maxValue)
        {
            var limitedVolumeLevel = volumeLevel;
            // The counters track consecutive calls at or beyond each end, and a call inside the
            // range resets that end's counter. Reaching exactly the bound counts as a hit.
            if (volumeLevel <= minValue)
            {
                limitedVolumeLevel = minValue;
                _currentVolumeLevelAtMinCount++;
            }
            else
            {
                _currentVolumeLevelAtMinCount = 0;
            }

            if (volumeLevel >= maxValue)
            {
                limitedVolumeLevel = maxValue;
                _currentVolumeLevelAtMaxCount++;
            }
            else
            {
                _currentVolumeLevelAtMaxCount = 0;
            }

            return limitedVolumeLevel;
        }

        public int LastVolumeLevel { get { return _lastVolumeLevel; } }

        public int CurrentVolumeLevelAtMaxCount { get { return _currentVolumeLevelAtMaxCount; } }

        public int CurrentVolumeLevelAtMinCount { get { return _currentVolumeLevelAtMinCount; } }

        public List<double> HistoryVolumeLevels { get; private set; }

        public List<bool> HistoryAnswers { get; private set; }

        public List<double> HistoryReversalVolumeLevels { get; private set; }

        public bool HasTerminated { get; set; }

        public bool HasCalculatedLastItem { get; set; }

        public int NumOfPresentations { get { return _numOfPresentations; } }

        public RecognitionTerminationType TerminationReason { get; set; }
    }
}
