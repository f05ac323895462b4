namespace Norlebex.PhonemeTest.Domain
{
    /// <summary>
    /// Level definitions tied to a measured threshold carry an extra offset.
    /// </summary>
    public abstract class ThresholdDefinition : LevelDefinition
    {
        #region Properties

        /// <summary>
        /// The offset can only be set from within the class.
        /// </summary>
        public int Offset { get; private set; }

        #endregion
    }

    public class SpecificThreshold : ThresholdDefinition
    { }

    public class LowestThreshold : ThresholdDefinition
    { }

    public class HighestThreshold : ThresholdDefinition
    { }

    public class AdaptiveAuto : LevelDefinition
    { }

    public class RandomAuto : LevelDefinition
    { }
}
