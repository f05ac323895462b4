using Norlebex.PhonemeTest.Domain.Common;
using System;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration
{
    /// <summary>
    /// Template settings for one phoneme, later used to build a live IPhoneme. The level properties
    /// mirror those on IPhoneme.
    /// </summary>
    public interface IPhonemeInfo : IXmlSerializable, ICloneable
    {

        PhonemeType PhonemeType { get; set; }

        /// <summary>
        /// Gets or sets the level information.
        /// </summary>
        /// <value>The level information.</value>
        IScalarContinuousValueInfo<int> LevelInfo { get; set; }

        /// <summary>
        /// Gets/sets the level offset in SPL (per phoneme)
        /// </summary>
        int LevelSplOffset { get; set; }

        /// <summary>
        /// Gets or sets the level for DecibelRangeADU loud
        /// </summary>
        IScalarContinuousValueInfo<int> LoudLevelInfo { get; set; }

        /// <summary>
        /// Gets or sets the level for DecibelRangeADU moderate
        /// </summary>
        IScalarContinuousValueInfo<int> ModerateLevelInfo { get; set; }

        /// <summary>
        /// Gets or sets the level for DecibelRangeADU soft
        /// </summary>
        IScalarContinuousValueInfo<int> SoftLevelInfo { get; set; }

        /// <summary>
        /// Gets or sets the fixed level option.
        /// </summary>
        /// <value>fixed level option</value>
        bool IsFixedLevel { get; set; }

        /// <summary>
        /// Expected thresholds for unaided and aided testing, one per grade: mild, moderate and
        /// severe.
        /// </summary>
        IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedMildLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedModerateLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedSevereLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdAidedMildLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdAidedModerateLevelInfo { get; set; }
        IScalarContinuousValueInfo<int> ExpectedThresholdAidedSevereLevelInfo { get; set; }

    }
}
