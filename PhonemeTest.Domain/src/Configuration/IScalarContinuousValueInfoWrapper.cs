namespace Norlebex.PhonemeTest.Domain.Configuration
{
    /// <summary>
    /// Flattened integer view of a value info. The default is expected to lie between MinValue and
    /// MaxValue.
    /// </summary>
    public interface IScalarContinuousValueInfoWrapper
    {
        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        int DefaultValue { get; set; }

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
