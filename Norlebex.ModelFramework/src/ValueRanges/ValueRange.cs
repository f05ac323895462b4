/*
 * Provides shared, ready-built "full" value ranges for each supported scalar and array item type,
 * plus generic lookups that pick the matching range from a type parameter. Every range comes in
 * two flavours: the plain one passes false as the final constructor argument, and the
 * "WithNullInRange" one passes true. Each flavour has three parts: scalar ranges spanning the
 * type's MinValue to MaxValue, array ranges of length 0 to int.MaxValue whose items use the
 * matching scalar range, and generic methods that walk a typeof chain and throw ArgumentException
 * for unlisted types. Enum ranges come from EnumValueRange<TEnum>. The static fields are
 * initialized in the order they are written, and the array fields read the scalar properties, so
 * the scalar fields must stay declared above the array fields that use them.
 */
using System;
using System.Globalization;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Utility methods for value ranges.
    /// </summary>
    public static class ValueRange
    {
        /// <summary>
        /// Returns the one instance created during type initialization, so every caller shares the
        /// same range object. The same holds for every other property in this class.
        /// </summary>
        public static IScalarContinuousValueRange<byte> FullByteRange
        {
            get { return _fullByteRange; }
        }

        public static IScalarContinuousValueRange<sbyte> FullSbyteRange
        {
            get { return _fullSbyteRange; }
        }

        public static IBoolValueRange FullBoolRange
        {
            get { return _fullBoolRange; }
        }

        public static IScalarContinuousValueRange<int> FullIntRange
        {
            get { return _fullIntRange; }
        }

        public static IScalarContinuousValueRange<uint> FullUintRange
        {
            get { return _fullUintRange; }
        }

        public static IScalarContinuousValueRange<short> FullShortRange
        {
            get { return _fullShortRange; }
        }

        public static IScalarContinuousValueRange<double> FullDoubleRange
        {
            get { return _fullDoubleRange; }
        }

        public static IScalarContinuousValueRange<float> FullFloatRange
        {
            get { return _fullFloatRange; }
        }

        public static IStringValueRange FullStringRange
        {
            get { return _fullStringRange; }
        }

        public static IScalarContinuousValueRange<ushort> FullUshortRange
        {
            get { return _fullUshortRange; }
        }

        public static IScalarContinuousValueRange<DateTime> FullDateTimeRange
        {
            get { return _fullDateTimeRange; }
        }

        /// <summary>
        /// Forwards to EnumValueRange&lt;TEnum&gt;.FullRange. The constraint struct, IConvertible
        /// also admits non-enum types such as int, so it does not guarantee at compile time that
        /// TEnum is an enum.
        /// </summary>
        public static IEnumValueRange<TEnum> FullEnumRange<TEnum>()
            where TEnum : struct, IConvertible
        {
            return EnumValueRange<TEnum>.FullRange;
        }

        /// <summary>
        /// Unlike the cached array ranges below, this builds a new EnumArrayValueRange on each
        /// call. The range allows lengths 0 to int.MaxValue, uses the enum's full item range and
        /// passes false, so two calls return distinct objects.
        /// </summary>
        public static IEnumArrayValueRange<TEnum> FullEnumArrayRange<TEnum>()
            where TEnum : struct, IConvertible
        {
            return new EnumArrayValueRange<TEnum>(0, int.MaxValue, EnumValueRange<TEnum>.FullRange, false);
        }

        /// <summary>
        /// The array ranges allow any length from 0 to int.MaxValue and use the matching full
        /// scalar range for their items.
        /// </summary>
        public static IScalarContinuousArrayValueRange<byte> FullByteArrayRange
        {
            get { return _fullByteArrayRange; }
        }

        public static IScalarContinuousArrayValueRange<sbyte> FullSbyteArrayRange
        {
            get { return _fullSbyteArrayRange; }
        }

        public static IBoolArrayValueRange FullBoolArrayRange
        {
            get { return _fullBoolArrayRange; }
        }

        public static IScalarContinuousArrayValueRange<int> FullIntArrayRange
        {
            get { return _fullIntArrayRange; }
        }

        public static IScalarContinuousArrayValueRange<uint> FullUintArrayRange
        {
            get { return _fullUintArrayRange; }
        }

        public static IScalarContinuousArrayValueRange<short> FullShortArrayRange
        {
            get { return _fullShortArrayRange; }
        }

        public static IScalarContinuousArrayValueRange<double> FullDoubleArrayRange
        {
            get { return _fullDoubleArrayRange; }
        }

        public static IScalarContinuousArrayValueRange<float> FullFloatArrayRange
        {
            get { return _fullFloatArrayRange; }
        }

        public static IScalarContinuousArrayValueRange<ushort> FullUshortArrayRange
        {
            get { return _fullUshortArrayRange; }
        }

        public static IStringArrayValueRange FullStringArrayRange
        {
            get { return _fullStringArrayRange; }
        }

        /// <summary>
        /// Compares typeof(TItem) against nine types in turn and returns the cached range of the
        /// first match. The cast to IScalarContinuousValueRange&lt;TItem&gt; cannot fail because
        /// the matched field has exactly that item type. For example, TItem = int fails the byte
        /// and sbyte checks and returns FullIntRange. Types that satisfy the constraint but are not
        /// listed, such as long or decimal, reach the throw.
        /// </summary>
        public static IScalarContinuousValueRange<TItem> FullScalarContinuousRange<TItem>()
            where TItem : struct, IComparable<TItem>
        {
            var itemType = typeof (TItem);

            if (itemType == typeof (byte))
                return (IScalarContinuousValueRange<TItem>) FullByteRange;

            if (itemType == typeof (sbyte))
                return (IScalarContinuousValueRange<TItem>) FullSbyteRange;

            if (itemType == typeof (int))
                return (IScalarContinuousValueRange<TItem>) FullIntRange;

            if (itemType == typeof (uint))
                return (IScalarContinuousValueRange<TItem>) FullUintRange;

            if (itemType == typeof (short))
                return (IScalarContinuousValueRange<TItem>) FullShortRange;

            if (itemType == typeof (double))
                return (IScalarContinuousValueRange<TItem>) FullDoubleRange;

            if (itemType == typeof (float))
                return (IScalarContinuousValueRange<TItem>) FullFloatRange;

            if (itemType == typeof (ushort))
                return (IScalarContinuousValueRange<TItem>) FullUshortRange;

            if (itemType == typeof (DateTime))
                return (IScalarContinuousValueRange<TItem>) FullDateTimeRange;

            // The message is formatted with the invariant culture and includes only the short type
            // name, for example "Int64" for long.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                      "Don't know the FullScalarContinuousRange for item type '{0}'",
                                                      itemType.Name));
        }

        /// <summary>
        /// Mirrors FullScalarContinuousRange over the same nine types, but returns the instances
        /// built with true as the final argument.
        /// </summary>
        public static IScalarContinuousValueRange<TItem> FullScalarContinuousRangeWithNullInRange<TItem>()
            where TItem : struct, IComparable<TItem>
        {
            var itemType = typeof (TItem);

            if (itemType == typeof (byte))
                return (IScalarContinuousValueRange<TItem>) FullByteRangeWithNullInRange;

            if (itemType == typeof (sbyte))
                return (IScalarContinuousValueRange<TItem>) FullSbyteRangeWithNullInRange;

            if (itemType == typeof (int))
                return (IScalarContinuousValueRange<TItem>) FullIntRangeWithNullInRange;

            if (itemType == typeof (uint))
                return (IScalarContinuousValueRange<TItem>) FullUintRangeWithNullInRange;

            if (itemType == typeof (short))
                return (IScalarContinuousValueRange<TItem>) FullShortRangeWithNullInRange;

            if (itemType == typeof (double))
                return (IScalarContinuousValueRange<TItem>) FullDoubleRangeWithNullInRange;

            if (itemType == typeof (float))
                return (IScalarContinuousValueRange<TItem>) FullFloatRangeWithNullInRange;

            if (itemType == typeof (ushort))
                return (IScalarContinuousValueRange<TItem>) FullUshortRangeWithNullInRange;

            if (itemType == typeof (DateTime))
                return (IScalarContinuousValueRange<TItem>) FullDateTimeRangeWithNullInRange;

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                      "Don't know the FullScalarContinuousRangeWithNullInRange for item type '{0}'",
                                                      itemType.Name));
        }

        /// <summary>
        /// Only eight item types are listed here, and DateTime is not among them. So
        /// FullScalarContinuousArrayRange&lt;DateTime&gt;() throws, even though
        /// FullScalarContinuousRange&lt;DateTime&gt;() succeeds.
        /// </summary>
        public static IScalarContinuousArrayValueRange<TItem> FullScalarContinuousArrayRange<TItem>()
            where TItem : struct, IComparable<TItem>
        {
            var itemType = typeof (TItem);

            if (itemType == typeof (byte))
                return (IScalarContinuousArrayValueRange<TItem>) FullByteArrayRange;

            if (itemType == typeof (sbyte))
                return (IScalarContinuousArrayValueRange<TItem>) FullSbyteArrayRange;

            if (itemType == typeof (int))
                return (IScalarContinuousArrayValueRange<TItem>) FullIntArrayRange;

            if (itemType == typeof (uint))
                return (IScalarContinuousArrayValueRange<TItem>) FullUintArrayRange;

            if (itemType == typeof (short))
                return (IScalarContinuousArrayValueRange<TItem>) FullShortArrayRange;

            if (itemType == typeof (double))
                return (IScalarContinuousArrayValueRange<TItem>) FullDoubleArrayRange;

            if (itemType == typeof (float))
                return (IScalarContinuousArrayValueRange<TItem>) FullFloatArrayRange;

            if (itemType == typeof (ushort))
                return (IScalarContinuousArrayValueRange<TItem>) FullUshortArrayRange;

            // Any type not matched above ends here, DateTime included, with an ArgumentException
            // naming the type.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                      "Don't know the FullScalarContinuousArrayRange for item type '{0}'",
                                                      itemType.Name));
        }

        /// <summary>
        /// Same eight types as FullScalarContinuousArrayRange, returning the array ranges built
        /// with true. DateTime again falls through to the exception.
        /// </summary>
        public static IScalarContinuousArrayValueRange<TItem> FullScalarContinuousArrayRangeWithNullInRange<TItem>()
            where TItem : struct, IComparable<TItem>
        {
            var itemType = typeof (TItem);

            if (itemType == typeof (byte))
                return (IScalarContinuousArrayValueRange<TItem>) FullByteArrayRangeWithNullInRange;

            if (itemType == typeof (sbyte))
                return (IScalarContinuousArrayValueRange<TItem>) FullSbyteArrayRangeWithNullInRange;

            if (itemType == typeof (int))
                return (IScalarContinuousArrayValueRange<TItem>) FullIntArrayRangeWithNullInRange;

            if (itemType == typeof (uint))
                return (IScalarContinuousArrayValueRange<TItem>) FullUintArrayRangeWithNullInRange;

            if (itemType == typeof (short))
                return (IScalarContinuousArrayValueRange<TItem>) FullShortArrayRangeWithNullInRange;

            if (itemType == typeof (double))
                return (IScalarContinuousArrayValueRange<TItem>) FullDoubleArrayRangeWithNullInRange;

            if (itemType == typeof (float))
                return (IScalarContinuousArrayValueRange<TItem>) FullFloatArrayRangeWithNullInRange;

            if (itemType == typeof (ushort))
                return (IScalarContinuousArrayValueRange<TItem>) FullUshortArrayRangeWithNullInRange;

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                      "Don't know the FullScalarContinuousArrayRangeWithNullInRange for item type '{0}'",
                                                      itemType.Name));
        }

        /// <summary>
        /// The properties from here on return the instances built with true as the final
        /// constructor argument. Otherwise they match their plain counterparts above.
        /// </summary>
        public static IScalarContinuousValueRange<byte> FullByteRangeWithNullInRange
        {
            get { return _fullByteRangeWithNullInRange; }
        }

        public static IScalarContinuousValueRange<sbyte> FullSbyteRangeWithNullInRange
        {
            get { return _fullSbyteRangeWithNullInRange; }
        }

        public static IBoolValueRange FullBoolRangeWithNullInRange
        {
            get { return _fullBoolRangeWithNullInRange; }
        }

        public static IScalarContinuousValueRange<int> FullIntRangeWithNullInRange
        {
            get { return _fullIntRangeWithNullInRange; }
        }

        public static IScalarContinuousValueRange<uint> FullUintRangeWithNullInRange
        {
            get { return _fullUintRangeWithNullInRange; }
        }

        public static IScalarContinuousValueRange<short> FullShortRangeWithNullInRange
        {
            get { return _fullShortRangeWithNullInRange; }
        }

        public static IScalarContinuousValueRange<double> FullDoubleRangeWithNullInRange
        {
            get { return _fullDoubleRangeWithNullInRange; }
        }

        public static IScalarContinuousValueRange<float> FullFloatRangeWithNullInRange
        {
            get { return _fullFloatRangeWithNullInRange; }
        }

        public static IStringValueRange FullStringRangeWithNullInRange
        {
            get { return _fullStringRangeWithNullInRange; }
        }

        public static IScalarContinuousValueRange<ushort> FullUshortRangeWithNullInRange
        {
            get { return _fullUshortRangeWithNullInRange; }
        }

        public static IScalarContinuousValueRange<DateTime> FullDateTimeRangeWithNullInRange
        {
            get { return _fullDateTimeRangeWithNullInRange; }
        }

        /// <summary>
        /// Forwards to EnumValueRange&lt;TEnum&gt;.FullRangeWithNullInRange, the counterpart of
        /// FullEnumRange.
        /// </summary>
        public static IEnumValueRange<TEnum> FullEnumRangeWithNullInRange<TEnum>()
            where TEnum : struct, IConvertible
        {
            return EnumValueRange<TEnum>.FullRangeWithNullInRange;
        }

        /// <summary>
        /// Like FullEnumArrayRange, this creates a fresh range on every call, here with the
        /// null-in-range item range and true as the final argument.
        /// </summary>
        public static IEnumArrayValueRange<TEnum> FullEnumArrayRangeWithNullInRange<TEnum>()
            where TEnum : struct, IConvertible
        {
            return new EnumArrayValueRange<TEnum>(0, int.MaxValue, EnumValueRange<TEnum>.FullRangeWithNullInRange, true);
        }

        public static IScalarContinuousArrayValueRange<byte> FullByteArrayRangeWithNullInRange
        {
            get { return _fullByteArrayRangeWithNullInRange; }
        }

        public static IScalarContinuousArrayValueRange<sbyte> FullSbyteArrayRangeWithNullInRange
        {
            get { return _fullSbyteArrayRangeWithNullInRange; }
        }

        public static IBoolArrayValueRange FullBoolArrayRangeWithNullInRange
        {
            get { return _fullBoolArrayRangeWithNullInRange; }
        }

        public static IScalarContinuousArrayValueRange<int> FullIntArrayRangeWithNullInRange
        {
            get { return _fullIntArrayRangeWithNullInRange; }
        }

        public static IScalarContinuousArrayValueRange<uint> FullUintArrayRangeWithNullInRange
        {
            get { return _fullUintArrayRangeWithNullInRange; }
        }

        public static IScalarContinuousArrayValueRange<short> FullShortArrayRangeWithNullInRange
        {
            get { return _fullShortArrayRangeWithNullInRange; }
        }

        public static IScalarContinuousArrayValueRange<double> FullDoubleArrayRangeWithNullInRange
        {
            get { return _fullDoubleArrayRangeWithNullInRange; }
        }

        public static IScalarContinuousArrayValueRange<float> FullFloatArrayRangeWithNullInRange
        {
            get { return _fullFloatArrayRangeWithNullInRange; }
        }

        public static IScalarContinuousArrayValueRange<ushort> FullUshortArrayRangeWithNullInRange
        {
            get { return _fullUshortArrayRangeWithNullInRange; }
        }

        public static IStringArrayValueRange FullStringArrayRangeWithNullInRange
        {
            get { return _fullStringArrayRangeWithNullInRange; }
        }

        /// <summary>
        /// Formats the value with the "s" sortable pattern (yyyy-MM-ddTHH:mm:ss), which has no
        /// fractional seconds, and parses it back as universal time. The result therefore has whole
        /// seconds and is adjusted to UTC. For example, DateTime.MaxValue (9999-12-31
        /// 23:59:59.9999999) becomes 9999-12-31 23:59:59, and DateTime.MinValue keeps its ticks.
        /// </summary>
        private static DateTime ToRoundtripTime(DateTime dateTime)
        {
            return DateTime.Parse(
                dateTime.ToString("s", NumberFormatInfo.InvariantInfo),
                NumberFormatInfo.InvariantInfo,
                DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite |
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        /// <summary>
        /// The full scalar range for byte runs from byte.MinValue (0) to byte.MaxValue (255), with
        /// false as the final argument. The integer fields that follow use each type's own MinValue
        /// and MaxValue the same way.
        /// </summary>
        private static readonly IScalarContinuousValueRange<byte> _fullByteRange =
            new ScalarContinuousValueRange<byte>(byte.MinValue, byte.MaxValue, false);

        private static readonly IScalarContinuousValueRange<sbyte> _fullSbyteRange =
            new ScalarContinuousValueRange<sbyte>(sbyte.MinValue, sbyte.MaxValue, false);

        /// <summary>
        /// The bool range takes only the final flag, with no bounds.
        /// </summary>
        private static readonly IBoolValueRange _fullBoolRange = new BoolValueRange(false);

        private static readonly IScalarContinuousValueRange<int> _fullIntRange =
            new ScalarContinuousValueRange<int>(int.MinValue, int.MaxValue, false);

        private static readonly IScalarContinuousValueRange<uint> _fullUintRange =
            new ScalarContinuousValueRange<uint>(uint.MinValue, uint.MaxValue, false);

        private static readonly IScalarContinuousValueRange<short> _fullShortRange =
            new ScalarContinuousValueRange<short>(short.MinValue, short.MaxValue, false);

        /// <summary>
        /// The double range runs from double.MinValue to double.MaxValue; the float field below
        /// does the same with float's limits.
        /// </summary>
        private static readonly IScalarContinuousValueRange<double> _fullDoubleRange =
            new ScalarContinuousValueRange<double>(double.MinValue, double.MaxValue, false);

        private static readonly IScalarContinuousValueRange<float> _fullFloatRange =
            new ScalarContinuousValueRange<float>(float.MinValue, float.MaxValue, false);

        /// <summary>
        /// The string range is built from 0 and int.MaxValue, the same pair the array ranges use
        /// for their lengths.
        /// </summary>
        private static readonly IStringValueRange _fullStringRange =
            new StringValueRange(0, int.MaxValue, false);

        private static readonly IScalarContinuousValueRange<ushort> _fullUshortRange =
            new ScalarContinuousValueRange<ushort>(ushort.MinValue, ushort.MaxValue, false);

        /// <summary>
        /// Both DateTime bounds go through ToRoundtripTime. So the upper bound is the last whole
        /// second of DateTime.MaxValue, and a value such as 23:59:59.5 on that last day lies above
        /// it.
        /// </summary>
        private static readonly IScalarContinuousValueRange<DateTime> _fullDateTimeRange =
            new ScalarContinuousValueRange<DateTime>(ToRoundtripTime(DateTime.MinValue),
                                                     ToRoundtripTime(DateTime.MaxValue), false);

        /// <summary>
        /// These initializers read FullByteRange and the like, which return fields declared above.
        /// If a scalar field were moved below the array field that uses it, the array range would
        /// be built with a null item range, because static fields are initialized in textual order.
        /// </summary>
        private static readonly IScalarContinuousArrayValueRange<byte> _fullByteArrayRange =
            new ScalarContinuousArrayValueRange<byte>(0, int.MaxValue, FullByteRange, false);

        private static readonly IScalarContinuousArrayValueRange<sbyte> _fullSbyteArrayRange =
            new ScalarContinuousArrayValueRange<sbyte>(0, int.MaxValue, FullSbyteRange, false);

        private static readonly IBoolArrayValueRange _fullBoolArrayRange =
            new BoolArrayValueRange(0, int.MaxValue, FullBoolRange, false);

        private static readonly IScalarContinuousArrayValueRange<int> _fullIntArrayRange =
            new ScalarContinuousArrayValueRange<int>(0, int.MaxValue, FullIntRange, false);

        private static readonly IScalarContinuousArrayValueRange<uint> _fullUintArrayRange =
            new ScalarContinuousArrayValueRange<uint>(0, int.MaxValue, FullUintRange, false);

        private static readonly IScalarContinuousArrayValueRange<short> _fullShortArrayRange =
            new ScalarContinuousArrayValueRange<short>(0, int.MaxValue, FullShortRange, false);

        /// <summary>
        /// The double, float and ushort array fields are typed as the concrete
        /// ScalarContinuousArrayValueRange class. Their properties still expose them through the
        /// IScalarContinuousArrayValueRange interface.
        /// </summary>
        private static readonly ScalarContinuousArrayValueRange<double> _fullDoubleArrayRange =
            new ScalarContinuousArrayValueRange<double>(0, int.MaxValue, FullDoubleRange, false);

        private static readonly ScalarContinuousArrayValueRange<float> _fullFloatArrayRange =
            new ScalarContinuousArrayValueRange<float>(0, int.MaxValue, FullFloatRange, false);

        private static readonly ScalarContinuousArrayValueRange<ushort> _fullUshortArrayRange =
            new ScalarContinuousArrayValueRange<ushort>(0, int.MaxValue, FullUshortRange, false);

        /// <summary>
        /// The string array range uses the plain full string range for its items and keeps the same
        /// 0 to int.MaxValue length pair.
        /// </summary>
        private static readonly IStringArrayValueRange _fullStringArrayRange =
            new StringArrayValueRange(0, int.MaxValue, FullStringRange, false);

        /// <summary>
        /// From here on, the null-in-range scalar fields repeat the bounds of the plain fields
        /// above, passing true instead of false.
        /// </summary>
        private static readonly IScalarContinuousValueRange<byte> _fullByteRangeWithNullInRange =
            new ScalarContinuousValueRange<byte>(byte.MinValue, byte.MaxValue, true);

        private static readonly IScalarContinuousValueRange<sbyte> _fullSbyteRangeWithNullInRange =
            new ScalarContinuousValueRange<sbyte>(sbyte.MinValue, sbyte.MaxValue, true);

        /// <summary>
        /// The null-in-range bool range is the bool counterpart, again taking only the flag.
        /// </summary>
        private static readonly IBoolValueRange _fullBoolRangeWithNullInRange = new BoolValueRange(true);

        private static readonly IScalarContinuousValueRange<int> _fullIntRangeWithNullInRange =
            new ScalarContinuousValueRange<int>(int.MinValue, int.MaxValue, true);

        private static readonly IScalarContinuousValueRange<uint> _fullUintRangeWithNullInRange =
            new ScalarContinuousValueRange<uint>(uint.MinValue, uint.MaxValue, true);

        private static readonly IScalarContinuousValueRange<short> _fullShortRangeWithNullInRange =
            new ScalarContinuousValueRange<short>(short.MinValue, short.MaxValue, true);

        private static readonly IScalarContinuousValueRange<double> _fullDoubleRangeWithNullInRange =
            new ScalarContinuousValueRange<double>(double.MinValue, double.MaxValue, true);

        private static readonly IScalarContinuousValueRange<float> _fullFloatRangeWithNullInRange =
            new ScalarContinuousValueRange<float>(float.MinValue, float.MaxValue, true);

        private static readonly IStringValueRange _fullStringRangeWithNullInRange =
            new StringValueRange(0, int.MaxValue, true);

        private static readonly IScalarContinuousValueRange<ushort> _fullUshortRangeWithNullInRange =
            new ScalarContinuousValueRange<ushort>(ushort.MinValue, ushort.MaxValue, true);

        /// <summary>
        /// These DateTime bounds go through the same ToRoundtripTime rounding as the plain DateTime
        /// range, so both flavours share identical limits.
        /// </summary>
        private static readonly IScalarContinuousValueRange<DateTime> _fullDateTimeRangeWithNullInRange =
            new ScalarContinuousValueRange<DateTime>(ToRoundtripTime(DateTime.MinValue),
                                                     ToRoundtripTime(DateTime.MaxValue), true);

        /// <summary>
        /// The null-in-range array fields use the null-in-range scalar ranges as item ranges and
        /// also pass true. The textual-order rule applies: each scalar field referenced here must
        /// stay declared above.
        /// </summary>
        private static readonly IScalarContinuousArrayValueRange<byte> _fullByteArrayRangeWithNullInRange =
            new ScalarContinuousArrayValueRange<byte>(0, int.MaxValue, FullByteRangeWithNullInRange, true);

        private static readonly IScalarContinuousArrayValueRange<sbyte> _fullSbyteArrayRangeWithNullInRange =
            new ScalarContinuousArrayValueRange<sbyte>(0, int.MaxValue, FullSbyteRangeWithNullInRange, true);

        /// <summary>
        /// The bool array range is built from FullBoolRangeWithNullInRange, so
        /// _fullBoolRangeWithNullInRange must already be set when this line runs.
        /// </summary>
        private static readonly IBoolArrayValueRange _fullBoolArrayRangeWithNullInRange =
            new BoolArrayValueRange(0, int.MaxValue, FullBoolRangeWithNullInRange, true);

        private static readonly IScalarContinuousArrayValueRange<int> _fullIntArrayRangeWithNullInRange =
            new ScalarContinuousArrayValueRange<int>(0, int.MaxValue, FullIntRangeWithNullInRange, true);

        private static readonly IScalarContinuousArrayValueRange<uint> _fullUintArrayRangeWithNullInRange =
            new ScalarContinuousArrayValueRange<uint>(0, int.MaxValue, FullUintRangeWithNullInRange, true);

        private static readonly IScalarContinuousArrayValueRange<short> _fullShortArrayRangeWithNullInRange =
            new ScalarContinuousArrayValueRange<short>(0, int.MaxValue, FullShortRangeWithNullInRange, true);

        private static readonly IScalarContinuousArrayValueRange<double> _fullDoubleArrayRangeWithNullInRange =
            new ScalarContinuousArrayValueRange<double>(0, int.MaxValue, FullDoubleRangeWithNullInRange, true);

        private static readonly IScalarContinuousArrayValueRange<float> _fullFloatArrayRangeWithNullInRange =
            new ScalarContinuousArrayValueRange<float>(0, int.MaxValue, FullFloatRangeWithNullInRange, true);

        private static readonly IScalarContinuousArrayValueRange<ushort> _fullUshortArrayRangeWithNullInRange =
            new ScalarContinuousArrayValueRange<ushort>(0, int.MaxValue, FullUshortRangeWithNullInRange, true);

        /// <summary>
        /// Declared last because it reads FullStringRangeWithNullInRange, whose field is
        /// initialized earlier in the list.
        /// </summary>
        private static readonly IStringArrayValueRange _fullStringArrayRangeWithNullInRange =
            new StringArrayValueRange(0, int.MaxValue, FullStringRangeWithNullInRange, true);
    }
}
