using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Represents a retrictive range of scalar values.
    /// </summary>
    /// <typeparam name="T">value type.</typeparam>
    public interface IScalarValueRange<T> : IScalarValueRange, IValueRange<T>
    {
        /// <summary>
        /// Forces a value to be within the range
        /// </summary>
        /// <param name="value">value to force into the range.</param>
        /// <param name="valueChanged"><c>true</c> if the value was changed.</param>
        bool TryForceToRange(ref T value, out bool valueChanged);
    }
}
