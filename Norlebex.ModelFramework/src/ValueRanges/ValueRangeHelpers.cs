using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Extension methods for value ranges and value properties.
    /// </summary>
    public static class ValueRangeHelpers
    {
        /// <summary>
        /// Gets the first <see cref="IValueRange"/> in possession by the given property info (per
        /// <see cref="IPropertyInfo"/>). This is either a regular value range or it can be a
        /// <see cref="IArrayValueRange"/> if the former is not present.
        /// </summary>
        /// <param name="pi">The property to extract the value range from.</param>
        /// <returns>The extracted <see cref="IValueRange"/>, never null. </returns>
        /// <exception cref="InvalidOperationException">Thrown if the property has no value ranges attached at all.</exception>
        public static IValueRange GetValueRange(this IPropertyInfo pi)
        {
            // Scalar properties are checked before array properties, so a type that counted as
            // both would yield its scalar range.
            ModelFrameworkGuard.ArgumentNotNull(pi, "pi");

            if (pi.PropertyType.IsValueProperty())
                return ((IScalarValuePropertyInfo) pi).ValueRange;

            if (pi.PropertyType.IsValueArrayProperty())
                return ((IArrayValuePropertyInfo) pi).ValueArrayRange;

            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                              "cannot extract value ranges from properties of type '{0}'",
                                                              pi.PropertyType));
        }

        /// <summary>
        /// Gets the initial default value in possession by the given property info (per
        /// <see cref="IPropertyInfo"/>). This is either a regular value or a clone if it's an array value
        /// </summary>
        /// <param name="pi">The property to extract the value from.</param>
        /// <returns>The extracted value which may be null.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the property is neither a scalar value
        /// nor an array value.</exception>
        public static object GetDefaultValue(this IPropertyInfo pi)
        {
            ModelFrameworkGuard.ArgumentNotNull(pi, "pi");

            if (pi.PropertyType.IsValueProperty())
                return ((IScalarValuePropertyInfo) pi).DefaultValue;

            // Arrays are cloned so callers can change the returned default without altering the
            // array held by the property info; scalars are returned as they are.
            if (pi.PropertyType.IsValueArrayProperty())
                return ValueArrayCloneHelper.CloneValueArray(((IArrayValuePropertyInfo) pi).DefaultArrayValues,
                                                             pi.PropertyType);

            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                              "cannot extract default values from properties of type '{0}'",
                                                              pi.PropertyType));
        }

        /// <summary>
        /// Asserts that the given value is valid, 
        /// </summary>
        /// <param name="range">The range to check.</param>
        /// <param name="value">The value to assert.</param>
        public static T AssertValueIsValid<T>(this IValueRange range, T value)
        {
            ModelFrameworkGuard.ArgumentNotNull(range, "range");
            if (!range.Contains(value))
            {
                string hint = null;
                // A hint is only built when both the range and the value are arrays; otherwise the
                // message shows "<null>" as the hint.
                var asArrayRange = range as IArrayValueRange;
                var asArray = value as Array;
                if (asArrayRange != null && asArray != null)
                    hint = GenerateArrayOutOfRangeHint(asArrayRange, asArray);
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                                                                    "value '{0}' (of type '{1}') does not comply with the underlying value range (of type '{2}'). Additional hint: {3}",
                                                                    MaskNull(ValueToString(value)),
                                                                    value != null ? value.GetType().Name : "<null>",
                                                                    range.GetType().Name,
                                                                    MaskNull(hint)));
            }
            return value;
        }

        /// <summary>
        /// Wraps any validation failure in InvalidOperationException, keeping the original as inner
        /// exception, so a bad default surfaces as a setup error rather than an argument error.
        /// </summary>
        public static T AssertDefaultValueIsValid<T>(this IValueRange range, T defaultValue)
        {
            ModelFrameworkGuard.ArgumentNotNull(range, "range");

            try
            {
                range.AssertValueIsValid(defaultValue);
            }
            catch (Exception origEx)
            {
                throw new InvalidOperationException("error while checking the value range's default value", origEx);
            }

            return defaultValue;
        }

        public static void AssertTruncatorPresent(object truncator)
        {
            if (truncator == null)
                throw new InvalidOperationException("cannot perform truncation since there is no truncator method assigned");
        }

        public static T AssertTruncationResultIsValid<T>(this IValueRange<T> vr, T truncResult)
        {
            ModelFrameworkGuard.ArgumentNotNull(vr, "vr");
            // A truncator result outside the range is treated as a faulty truncator, not as bad
            // input, hence InvalidOperationException.
            if (!vr.Contains(truncResult))
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "the registered truncator returned a value that is not compliant with the value range. (received '{0}')",
                                  (object) truncResult ?? "<null>"));

            return truncResult;
        }

        public static string ValueToString(object val)
        {
            if (val == null)
                return "<null>";

            // Strings are returned before the IEnumerable check because a string is itself
            // enumerable and would otherwise be joined char by char.
            var asString = val as string;
            if (asString != null)
                return asString;

            // Collections are rendered comma-separated with null items shown as "<null>", e.g. {1,
            // null, 3} gives "1,<null>,3".
            var asEnumerable = val as IEnumerable;
            if (asEnumerable == null)
                return string.Format(CultureInfo.InvariantCulture, "{0}", MaskNull(val));
            else
                return string.Join(",",
                                   asEnumerable.Cast<object>()
                                               .Select(o => string.Format(CultureInfo.InvariantCulture, "{0}", MaskNull(o)))
                                               .ToArray());
        }

        private static object MaskNull(object orig)
        {
            return orig ?? "<null>";
        }

        /// <summary>
        /// Reports only the first reason found: too short, then too long, then the lowest item
        /// index outside the item range. Returns null when it cannot name one.
        /// </summary>
        private static string GenerateArrayOutOfRangeHint(IArrayValueRange vr, Array value)
        {
            ModelFrameworkGuard.ArgumentNotNull(vr, "vr");
            ModelFrameworkGuard.ArgumentNotNull(value, "value");
            if (value.Length < vr.MinArrayLength)
                return string.Format(CultureInfo.InvariantCulture,
                                     "minimal array length not reached. (given: {0}, expected: {1})",
                                     value.Length,
                                     vr.MinArrayLength);
            if (value.Length > vr.MaxArrayLength)
                return string.Format(CultureInfo.InvariantCulture,
                                     "max array length exceeded. (given: {0}, expected: {1})",
                                     value.Length,
                                     vr.MaxArrayLength);
            for (var i = 0; i < value.Length; ++i)
                if (!vr.ItemValueRange.Contains(value.GetValue(i)))
                    return string.Format(CultureInfo.InvariantCulture,
                                         "item at index {0} with value '{1}' does not fit in the item range",
                                         i,
                                         MaskNull(value.GetValue(i)));
            return null;
        }
    }
}
