namespace Norlebex.PhonemeTest.Domain.Configuration
{
    /// <summary>
    /// Flattened integer range with a minimum and a maximum.
    /// </summary>
    public interface IScalarContinuousValueRangeWrapper
    {
        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        int MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        int MinValue { get; set; }
    }
}
