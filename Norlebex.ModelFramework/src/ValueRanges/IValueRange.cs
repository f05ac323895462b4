namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Represents a typed value range.
    /// </summary>
    /// <typeparam name="T">value type.</typeparam>
    public interface IValueRange<T> : ModelInfo.IValueRange
    {
        /// <summary>
        /// Typed form of the untyped Contains check.
        /// </summary>
        bool Contains(T value);
    }
}
