using System.Collections.Generic;
using Norlebex.ModelFramework.Collections;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Represents a typed array value range.
    /// </summary>
    /// <typeparam name="TItem">array p item type.</typeparam>
    public interface IArrayValueRange<TItem> : IArrayValueRange, IValueRange<IList<TItem>>
    {
        /// <summary>
        /// Gets the value range of the items within this array value range.
        /// </summary>
        IScalarValueRange<TItem> ItemValueRange { get; }

        /// <summary>
        /// Forces the array to the value range and the array to the given length. New array items are initialized with
        /// the specified <paramref name="itemDefaultValue"/>
        /// </summary>
        /// <param name="itemDefaultValue">Initialization value for new array items</param>
        /// <param name="array">Array to correct.</param>
        /// <param name="itemValueChanged">Any item of the array has been changed <c>true</c> otherwise <c>false</c>.</param>
        bool TryForceToRange(ref IList<TItem> array, TItem itemDefaultValue, out bool arrayLengthChanged, out bool itemValueChanged);
    }

    /// <summary>
    /// Represents a bool array value range.
    /// </summary>
    public interface IBoolArrayValueRange : IArrayValueRange
    {
        /// <summary>
        /// Gets the value range of the array items.
        /// </summary>
        IBoolValueRange ItemRange { get; }
    }

    /// <summary>
    /// Represents a string array value range.
    /// </summary>
    public interface IStringArrayValueRange : IArrayValueRange
    {
        /// <summary>
        /// Gets the value range of the array items.
        /// </summary>
        IStringValueRange ItemRange { get; }
    }
}
