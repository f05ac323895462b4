using System;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Represents a scalar continuous array value range.
    /// </summary>
    /// <typeparam name="TValue">item value type.</typeparam>
    public interface IScalarContinuousArrayValueRange<TValue> : IArrayValueRange<TValue>
        where TValue : struct, IComparable<TValue>
    {
        /// <summary>
        /// Gets the value range of the items within the array value range.
        /// </summary>
        IScalarContinuousValueRange<TValue> ItemRange { get; }
    }

    /// <summary>
    /// Represents a scalar continuous value range.
    /// A scalar continuous value range is defined by a minimum and a maximum value. This range is called continuous 
    /// because of the fact that all values within this min and max is part of the value range.
    /// </summary>
    public interface IScalarContinuousValueRange<T> : IScalarValueRange<T> where T : struct, IComparable<T>
    {
        /// <summary>
        /// Gets the minimum value of this value range.
        /// </summary>
        T MinValue { get; }
        
        /// <summary>
        /// Gets the maximum value of this value range
        /// </summary>
        T MaxValue { get; }

        /// <summary>
        /// Returns a new value range that is the intersection of this value range and the specified <paramref name="other"/>.
        /// </summary>
        /// <param name="other">Value range to intersect with</param>
        /// <returns>A value range that contains the intersection of all possible values of this the specified value range and the specified <paramref name="other"/>.</returns>
        IScalarContinuousValueRange<T> Intersect(IScalarContinuousValueRange<T> other);
    }
}
