/*
 * Declares abstract level-definition kinds. The three threshold-based kinds share an Offset from
 * ThresholdDefinition, while the two auto kinds derive directly from LevelDefinition and have no
 * offset.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public abstract class ThresholdDefinition : LevelDefinition
    {
        #region Properties

        /// <summary>
        /// The setter is private, so only code inside ThresholdDefinition can assign it.
        /// </summary>
        public int Offset { get; private set; }

        #endregion
    }

    public abstract class SpecificThreshold : ThresholdDefinition
    { }

    public abstract class LowestThreshold : ThresholdDefinition
    { }

    public abstract class HighestThreshold : ThresholdDefinition
    { }

    public abstract class AdaptiveAuto : LevelDefinition
    { }

    public abstract class RandomAuto : LevelDefinition
    { }
}
