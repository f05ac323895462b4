using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Common;

namespace Norlebex.PhonemeTest.Domain
{
    /// <summary>
    /// A live phoneme within a session. It raises property-change events, can be cloned and can be
    /// written to and read from XML. Its levels come from value infos that carry a range and a
    /// default.
    /// </summary>
    public interface IPhoneme : IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Type
        /// </summary>
        PhonemeType PhonemeType { get; }

        /// <summary>
        /// Audibility
        /// </summary>
        IPhonemeAudibility PhonemeAudibility { get; }



        /// <summary>
        /// Level info
        /// </summary>
        IScalarContinuousValueInfo<int> LevelInfo { get; }

        /// <summary>
        /// The loud, moderate and soft levels are separate ranged settings, in addition to
        /// LevelInfo.
        /// </summary>
        IScalarContinuousValueInfo<int> LoudLevelInfo { get; }
        IScalarContinuousValueInfo<int> ModerateLevelInfo { get; }
        IScalarContinuousValueInfo<int> SoftLevelInfo { get; }

        /// <summary>
        /// Per-phoneme offset in SPL, matching IPhonemeInfo.LevelSplOffset.
        /// </summary>
        int LevelSplOffset { get; }

        /// <summary>
        /// Gets if the FixedLevel is active in the current Phoneme
        /// </summary>
        bool IsFixedLevel { get; }

        /// <summary>
        /// Expected thresholds, one per hearing-loss grade, for unaided and aided testing.
        /// </summary>
        IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedMildLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedModerateLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedSevereLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdAidedMildLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdAidedModerateLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdAidedSevereLevelInfo { get; set; }


        /// <summary>
        /// Gets a value indicating change of the HearingThresholdLevel by the given levelDelta is possible.
        /// </summary>
        /// <param name="levelDelta">Default is 1.</param>
        /// <returns>True if possible.</returns>
        bool CanChangeHearingThresholdLevel(int levelDelta);

        /// <summary>
        /// Changes the current HearingThresholdLevel by the given levelDelta.
        /// For changing the LevelThreshold a ScalarContinuousValueInfo is used, so the
        /// change will apply either the given levelDelta or stop at the maximum/minimum
        /// level of the current LevelInfo range.
        /// </summary>
        /// <param name="levelDelta"></param>
        bool ChangeHearingThresholdLevel(int levelDelta);


        /// <summary>
        /// Measurement lifecycle: reset, set a level, then accept or invalidate. SetInaudible
        /// records that no level was heard.
        /// </summary>
        void SetInaudible();
        void ResetMeasurementData();
        void SetMeasurementData(int level);
        void AcceptMeasurementData();
        void InvalidateMeasurementData();
    }
}
