using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Norlebex.ModelFramework.ValueRanges;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
    /// <summary>
    /// Detection settings: level defaults, the phonemes, volume steps, delays and the test
    /// sequence.
    /// </summary>
    public interface IDetectionConfiguration : IXmlSerializable, ICloneable, System.ComponentModel.INotifyPropertyChanged
    {

        /// <summary>
        /// Gets or sets the threshold default.
        /// </summary>
        /// <value>The threshold default.</value>
        IScalarContinuousValueRange<int> LevelThresholdDefault { get; set; }

        /// <summary>
        /// Gets the phoneme infos.
        /// </summary>
        /// <value>The phoneme infos.</value>
        ObservableCollection<IPhonemeInfo> Phonemes { get; }

        /// <summary>
        /// Gets or sets thevolume level step for small volume changes.
        /// </summary>
        /// <value>The small volume level step.</value>
        int VolumeLevelSmallStep { get; set; }

        /// <summary>
        /// Gets or sets thevolume level step for large volume changes.
        /// </summary>
        /// <value>The large volume level step.</value>
        int VolumeLevelLargeStep { get; set; }

        /// <summary>
        /// Estimated time needed for the test.
        /// </summary>
        int TimeExpenseEstimate { get; set; }

        /// <summary>
        /// Gets the test configuration.
        /// </summary>
        /// <value>The test configuration.</value>
        IDetectionSequenceConfiguration TestConfiguration { get; }

        /// <summary>
        /// Gets or sets the number of allowed successful presentations
        /// </summary>
        int NumberOfPresentationsAllowed { get; set; }

        /// <summary>
        /// Gets or sets the default time between two phonemes
        /// </summary>
        int PhonemeToPhonemeDelayDefault { get; set; }

        /// <summary>
        /// Gets or sets the default time between user answer and next output start
        /// </summary>
        int AnswerToNextOutputDelayDefault { get; set; }

        /// <summary>
        /// Gets or sets number of desired phoneme repetitions per stimulus
        /// </summary>
        /// <value>
        /// The number of phoneme repetitions per stimulus.
        /// </value>
        int NumberOfPhonemesPerStimulus { get; set; }

        /// <summary>
        /// Step sizes and bounds for adjusting speed and the delay from answer to next output. The
        /// minimum delay is expected not to exceed the maximum.
        /// </summary>
        int RelativeSpeedStep { get; set; }
        int RelativeAnswerStep { get; set; }
        int MinAnswToOutDelay { get; set; }
        int MaxAnswToOutDelay { get; set; }

        /// <summary>
        /// Removing and cloning act on the Phonemes list; the sequence variants act on the template
        /// entries.
        /// </summary>
        void RemovePhoneme(IPhonemeInfo phoneme);

        void ClonePhoneme(IPhonemeInfo phoneme);

        void RemoveSequencePhoneme(IDetectionPhonemeInfo phoneme);

        void CloneSequencePhoneme(IDetectionPhonemeInfo phoneme);

    }
}
