using System.Collections.Generic;
using Norlebex.ModelFramework.Collections;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Represents a value range for sets.
    /// A set value range consists of a finite number of items that can be assigned to a property.
    /// </summary>
    /// <typeparam name="T">item value type.</typeparam>
    public interface ISetValueRange<T> : IScalarValueRange<T>
    {
        /// <summary>
        /// Gets the collection of discrete values of this set value range.
        /// </summary>
        IEnumerable<T> Items { get; }

        /// <summary>
        /// Checks whether or not this value range contains any values at all.
        /// </summary>
        /// <returns><c>true</c> if this value range is empty otherwise <c>false</c>.</returns>
        bool IsEmpty();
        
        /// <summary>
        /// Returns a new value range that is the intersection of this value range and the specified <paramref name="other"/>.
        /// </summary>
        /// <param name="other">Value range to intersect with.</param>
        /// <returns>A value range that contains the intersection of all possible values of this the specified value range and the specified <paramref name="other"/>.</returns>
        ISetValueRange<T> Intersect(ISetValueRange<T> other);

        /// <summary>
        /// Gets the count of discrete items of this value range.
        /// </summary>
        int ItemCount { get; }
    }
}
