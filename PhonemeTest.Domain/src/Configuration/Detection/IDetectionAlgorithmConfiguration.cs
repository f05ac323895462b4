using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
    /// <summary>
    /// Parameters of the adaptive detection procedure. Step sizes are in dB. After
    /// EqualAnswersUntilStepSizeDoubles equal answers in a row, the step doubles. At each turning
    /// point the step is reduced by the decrease factor, but never below MinStepSize. The test
    /// stops on the exact or short reversal count, after MaxTrialsPerPhoneme, or after the limit
    /// counts are reached. StartVolumeOffset shifts the start threshold.
    /// </summary>
    public interface IDetectionAlgorithmConfiguration : IXmlSerializable, System.ICloneable, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Gets or sets the initial step size (dB).
        /// </summary>
        /// <value>The initial step size.</value>
        int InitialStepSize { get; set; }

        /// <summary>
        /// Gets or sets the minimum step size (dB).
        /// </summary>
        /// <value>The minimum step size.</value>
        int MinStepSize { get; set; }

        /// <summary>
        /// Gets or sets the step up after wrong answer.
        /// </summary>
        /// <value>The step up after wrong answer.</value>
        double StepUpAfterWrongAnswer { get; set; }

        /// <summary>
        /// Gets or sets the step down after correct answer.
        /// </summary>
        /// <value>The step down after correct answer.</value>
        double StepDownAfterCorrectAnswer { get; set; }

        /// <summary>
        /// Gets or sets the number of equal answers (correct or wrong) to indicate the that the step size should double.
        /// </summary>
        /// <value>The number to change.</value>
        int EqualAnswersUntilStepSizeDoubles { get; set; }

        /// <summary>
        /// Gets or sets the number of correct answers after which the next step is a step down, by default 1
        /// </summary>
        int NumberOfCorrectAnswersUntilDown { get; set; }

        /// <summary>
        /// Gets or sets the step decrease factor on turning point.
        /// </summary>
        /// <value>The step decrease factor on turning point.</value>
        double StepDecreaseFactorOnTurningPoint { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of trials per phoneme.
        /// </summary>
        /// <value>The maximum number of trials per phoneme.</value>
        int MaxTrialsPerPhoneme { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the number of trials to exactly stop.
        /// </summary>
        int ExactReversalsPerPhoneme { get; set; }

        /// <summary>
        /// Gets or sets value indicating number of trials to end the phoneme short
        /// </summary>
        int ShortReversalsPerPhoneme { get; set; }

        /// <summary>
        /// Gets or sets value indicating number of trials it should be accepted if the lowest level was heard
        /// </summary>
        int MaxAtLowerLimit { get; set; }

        /// <summary>
        /// Gets or sets value indicating number of trials it should be accepted if the highest level was heard
        /// </summary>
        int MaxAtUpperLimit { get; set; }

        /// <summary>
        /// Gets or sets the required number of presentations until result is final.
        /// </summary>
        /// <value>The number of presentations for result.</value>
        int NumberOfStimuliForResult { get; set; }

        /// <summary>
        /// Gets or sets the ADU value by which the threshold should be shifted before test start
        /// </summary>
        int StartVolumeOffset { get; set; }

        /// <summary>
        /// Gets or sets the mute position after the phoneme was heard at the first time
        /// </summary>
        int PositionOfMuteAfterFirstDetect { get; set; }


        /// <summary>
        /// Position at which the after the phoneme was played at initial level for the first time, Mute shall be played
        /// </summary>
        int PositionOfMuteAfterLevelAtMinimum { get; set; }

        #endregion
    }
}
