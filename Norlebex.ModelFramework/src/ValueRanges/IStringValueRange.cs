using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Represents a string value range.
    /// </summary>
    public interface IStringValueRange : IScalarValueRange<string>
    {
        /// <summary>
        /// Gets the minimum length of strings withis the value range.
        /// </summary>
        int MinLength { get; }

        /// <summary>
        /// Gets the maximum length of strings withis the value range.
        /// </summary>
        int MaxLength { get; }

        /// <summary>
        /// Gets a regular expression pattern that a string has to fulfill in oder to be accepted as a valid item.
        /// </summary>
        string Pattern { get; }
    }
}
