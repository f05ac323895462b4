/*
 * Tuning parameters for an adaptive recognition procedure: step sizes, step changes after wrong
 * and correct answers, per-logatome trial and reversal limits, and how the result is formed.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    public interface IRecognitionAlgorithmConfiguration : IXmlSerializable, ICloneable, INotifyPropertyChanged
    {
        int InitialStepSize { get; set; }
        int MinStepSize { get; set; }

        double StepUpAfterWrongAnswer { get; set; }
        double StepDownAfterCorrectAnswer { get; set; }

        int EqualAnswersUntilStepSizeDoubles { get; set; }
        int NumberOfCorrectAnswersUntilDown { get; set; }

        double StepDecreaseFactorOnTurningPoint { get; set; }

        int MaxTrialsPerLogatome { get; set; }
        int ExactReversalsPerLogatome { get; set; }
        int ShortReversalsPerLogatome { get; set; }

        int MaxAtLimit { get; set; }
        int MaxVolumeLevelDifferenceToLastStimulus { get; set; }
        /// <summary>
        /// IRecognitionSequence exposes read-only properties with this name and with
        /// UseTurningPointsForResult's name.
        /// </summary>
        int NumberOfStimuliForResult { get; set; }
        bool UseTurningPointsForResult { get; set; }
    }
}
