using System;
using System.Collections.Generic;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Converts an integer or named enum value to the CLR enum type.
    /// </summary>
    public interface IClrEnumConversion
    {
        /// <summary>
        /// Returns the value as a CLR enum instance.
        /// </summary>
        object ToClrEnumType(object value);
    }

    /// <summary>
    /// Represents a value range for Enum arrays.
    /// </summary>
    public interface IEnumArrayValueRange : IArrayValueRange
    {
        /// <summary>
        /// Gets the value range of the array items.
        /// </summary>
        IEnumValueRange ItemRange { get; }

        /// <summary>
        /// Gets the CLR enum value range of this enum array value range.
        /// </summary>
        /// <typeparam name="TClrEnum">CLR enum type</typeparam>
        /// <param name="options">Defines conversion options. Useful to specify check behaviour.</param>
        /// <returns>CLR enum array value range.</returns>
        IEnumArrayValueRange<TClrEnum> ToClrEnumArrayValueRange<TClrEnum>(EnumConversionStrategy options) where TClrEnum : struct, IConvertible;
    }

    /// <summary>
    /// Represents a value range for CLR enum arrays.
    /// </summary>
    /// <typeparam name="TClrEnum">CLR enum type.</typeparam>
    public interface IEnumArrayValueRange<TClrEnum> : IArrayValueRange, IClrEnumConversion
        where TClrEnum : struct, IConvertible
    {
        /// <summary>
        /// Gets the value range of the array items.
        /// </summary>
        IEnumValueRange<TClrEnum> ItemRange { get; }
    }

    /// <summary>
    /// Represents a range of enum values.
    /// Values can also be represented by their respective name.
    /// </summary>
    public interface IEnumValueRange : IEnumValueRangeBase, IScalarValueRange<string>, IScalarValueRange<int>
    {
        /// <summary>
        /// Transforms this enum value range into a CLR enum value range.
        /// </summary>
        /// <typeparam name="TClrEnum">Target CLR enum type.</typeparam>
        /// <param name="options">Defines conversion options. Useful to specify check behaviour.</param>
        /// <returns>CLR enum value range.</returns>
        IEnumValueRange<TClrEnum> ToClrEnumRange<TClrEnum>(EnumConversionStrategy options) where TClrEnum : struct, IConvertible;
    }

    /// <summary>
    /// Represents a range of values of type enum.
    /// Contrary to <see cref="IEnumValueRange"/>, this implemententation is bound to the runtime type of a CLR enum.
    /// </summary>
    /// <typeparam name="TClrEnum">CLR enum type</typeparam>
    public interface IEnumValueRange<TClrEnum> : IEnumValueRangeBase, IScalarValueRange<TClrEnum>, IClrEnumConversion
        where TClrEnum : struct, IConvertible
    {
        /// <summary>
        /// Returns the CLR enum value that is assigned to the given i valueName..
        /// </summary>
        /// <param name="name">value name to get the enum value for.</param>
        /// <returns>The enum value that is assigned to the given i valueName..</returns>
        TClrEnum GetEnum(string name);

        /// <summary>
        /// Returns the enumeration of all valid values of the enum type.
        /// </summary>
        IEnumerable<TClrEnum> ItemsInRange { get; }

        /// <summary>
        /// Returns the amount of all valid values of the enum type.
        /// </summary>
        int ItemsInRangeCount { get; }

        /// <summary>
        /// Checks whether or not this value range contains any values at all.
        /// </summary>
        /// <returns><c>true</c> if this value range is empty otherwise <c>false</c>.</returns>
        bool IsEmpty();

        /// <summary>
        /// Unifies this value range and the specified <paramref name="other"/>.
        /// </summary>
        /// <param name="other">value range to unify with.</param>
        /// <returns>A value range that contains the union of all possible values of this the specified value range and the specified <paramref name="other"/>.</returns>
        /// <exception cref="ArgumentNullException" />
        IEnumValueRange<TClrEnum> Unify(IEnumValueRange<TClrEnum> other);

        /// <summary>
        /// Returns a new value range that is the intersection of this value range and the specified <paramref name="other"/>.
        /// </summary>
        /// <param name="other">Value range to intersect with.</param>
        /// <returns>A value range that contains the intersection of all possible values of this the specified value range and the specified <paramref name="other"/>.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        IEnumValueRange<TClrEnum> Intersect(IEnumValueRange<TClrEnum> other);

        /// <summary>
        /// Checks whether the intersection between this range and the specified <paramref name="other"/> values range is empty.
        /// </summary>
        /// <param name="other">other value range to check.</param>
        /// <returns><c>true</c> if the intersection of this range and the specified <paramref name="other"/> value range is empty, <c>false</c> otherwise</returns>
        /// <exception cref="ArgumentNullException" />
        bool IsIntersectionEmpty(IEnumValueRange<TClrEnum> other);

        /// <summary>
        /// Tries to lookup the prior value (relative to the passed <paramref name="value"/>) within the value range.
        /// </summary>
        /// <param name="value">value which prior value shall be determined.</param>
        /// <param name="lowerValue">prior value.</param>
        /// <returns><c>true</c> if there is a lower value, otherwise <c>false</c>.</returns>
        bool TryGetLowerValue(TClrEnum value, out TClrEnum lowerValue);

        /// <summary>
        /// Tries to lookup the next value (relative to the passed <paramref name="value"/>) within the value range.
        /// </summary>
        /// <param name="value">value which next value shall be determined.</param>
        /// <param name="higherValue">next value.</param>
        /// <returns><c>true</c> if there is a higher value, otherwise <c>false</c>.</returns>
        bool TryGetHigherValue(TClrEnum value, out TClrEnum higherValue);
    }

    /// <summary>
    /// Shared mapping between enum values and names; both directions must stay consistent.
    /// </summary>
    public interface IEnumValueRangeBase
    {
        /// <summary>
        /// Whether the values have an order.
        /// </summary>
        bool IsOrdered { get; }
        /// <summary>
        /// Each value paired with its name.
        /// </summary>
        IEnumerable<KeyValuePair<int, string>> ValueNamePairs { get; }
        /// <summary>
        /// Each name paired with its value.
        /// </summary>
        IEnumerable<KeyValuePair<string, int>> NameValuePairs { get; }
        /// <summary>
        /// All names in the range.
        /// </summary>
        IEnumerable<string> Names { get; }
        /// <summary>
        /// Value for a name; use TryGetValue when the name might be unknown.
        /// </summary>
        int GetValue(string name);
        /// <summary>
        /// Name for a value; use TryGetName when the value might be unknown.
        /// </summary>
        string GetName(int value);
        /// <summary>
        /// Returns false instead of failing when the name is unknown.
        /// </summary>
        bool TryGetValue(string name, out int value);
        /// <summary>
        /// Returns false instead of failing when the value is unknown.
        /// </summary>
        bool TryGetName(int value, out string name);
    }
}
