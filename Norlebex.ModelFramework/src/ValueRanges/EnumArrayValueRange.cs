/*
 * Array value range whose items are checked against an enum item range, accepting lists held as
 * the CLR enum type, as int or as string. Contains and TryForceToRange try IList<TClrEnum>, then
 * IList<int>, then IList<string>. They pass the matching list to the generic helpers in
 * ArrayValueRange, with ItemRange cast to the matching scalar range type. The explicit
 * IClrEnumConversion member turns string[] or int[] arrays back into TClrEnum[].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Helpers;

namespace Norlebex.ModelFramework.ValueRanges
{
    public class EnumArrayValueRange<TClrEnum> : ArrayValueRange, IEnumArrayValueRange<TClrEnum>, IClrEnumConversion
        where TClrEnum : struct, IConvertible
    {
        // the member item range
        private IEnumValueRange<TClrEnum> _itemRange;

        public EnumArrayValueRange(int minArrayLen, int maxArrayLen, IEnumValueRange<TClrEnum> itemRange)
            : this(minArrayLen, maxArrayLen, itemRange, false)
        {
        }

        /// <summary>
        /// itemRange is required, and the guard rejects null before any state is stored; the
        /// protected parameterless constructor leaves it unset.
        /// </summary>
        public EnumArrayValueRange(int minArrayLen, int maxArrayLen, IEnumValueRange<TClrEnum> itemRange, bool isNullInRange)
            : base(minArrayLen, maxArrayLen, isNullInRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(itemRange, "itemRange");
            _itemRange = itemRange;
        }

        protected EnumArrayValueRange()
        {
        }

        public virtual IEnumValueRange<TClrEnum> ItemRange
        {
            get { return _itemRange; }
            protected set { _itemRange = value; }
        }

        /// <summary>
        /// Exposes the typed item range through the non-generic scalar interface, which
        /// ContainsRange passes to the base comparison.
        /// </summary>
        public IScalarValueRange ItemValueRange
        {
            get { return ItemRange; }
        }

        public bool TryForceToRange(ref object value, object itemDefaultValue, out bool arrayLengthChanged, out bool itemValueChanged)
        {
            if (value == null)
            {
                if (IsNullInRange)
                {
                    arrayLengthChanged = false;
                    itemValueChanged = false;
                    return true;
                }
                else
                {
                    arrayLengthChanged = true;
                    itemValueChanged = true;
                    return false;
                }
            }

            var typedValueClr = value as IList<TClrEnum>;
            if (typedValueClr != null)
            {
                // The value is replaced only when forcing succeeds; on failure the flags come from
                // the base method.
                if (TryForceToRange(ref typedValueClr, ItemRange, (TClrEnum)itemDefaultValue, out arrayLengthChanged, out itemValueChanged))
                {
                    value = typedValueClr;
                    return true;
                }
                return false;
            }

            var typedValueInt = value as IList<int>;
            if (typedValueInt != null)
            {
                // The int branch casts ItemRange to IScalarValueRange<int>, which throws
                // InvalidCastException unless the item range object also implements that
                // interface; the string branch works the same way.
                if (TryForceToRange(ref typedValueInt, (IScalarValueRange<int>)ItemRange, (int)itemDefaultValue, out arrayLengthChanged, out itemValueChanged))
                {
                    value = typedValueInt;
                    return true;
                }
                return false;
            }

            var typedValueString = value as IList<string>;
            if (typedValueString != null)
            {
                if (TryForceToRange(ref typedValueString, (IScalarValueRange<string>)ItemRange, (string)itemDefaultValue, out arrayLengthChanged, out itemValueChanged))
                {
                    value = typedValueString;
                    return true;
                }
                return false;
            }

            // Any other non-null value cannot be forced, so both flags report a change and false
            // is returned.
            arrayLengthChanged = true;
            itemValueChanged = true;
            return false;
        }

        /// <summary>
        /// Uses the same type order as TryForceToRange; each branch checks the length limits, then
        /// every item against the cast item range.
        /// </summary>
        public bool Contains(object value)
        {
            if (value == null)
            {
                return IsNullInRange;
            }

            var typedValueClr = value as IList<TClrEnum>;
            if (typedValueClr != null)
            {
                return Contains(ItemRange, typedValueClr);
            }

            var typedValueInt = value as IList<int>;
            if (typedValueInt != null)
            {
                return Contains((IScalarValueRange<int>)ItemRange, typedValueInt);
            }

            var typedValueString = value as IList<string>;
            return typedValueString != null && Contains((IScalarValueRange<string>)ItemRange, typedValueString);
        }

        /// <summary>
        /// returns true if the range logically contains the given other range.
        /// </summary>
        public bool ContainsRange(IValueRange otherRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange");
            ModelFrameworkGuard.TypeIsAssignableFromType(otherRange.GetType(), typeof(IArrayValueRange), "otherRange");
            // Example: if this range allows lengths 1..5, another range of 2..4 passes the length
            // check, while 0..4 fails because 0 is below 1. Null acceptance and the item ranges
            // are compared after that.
            return ContainsRange(ItemValueRange, (IArrayValueRange)otherRange);
        }

        /// <summary>
        /// Only exact string[], int[] or TClrEnum[] arrays are recognised; other list types reach
        /// the NotSupportedException.
        /// </summary>
        object IClrEnumConversion.ToClrEnumType(object value)
        {
            if (value == null)
            {
                return null;
            }

            var valAsString = value as string[];
            if (valAsString != null)
            {
                return valAsString.Select(i => ModelFrameworkEnumConversion<TClrEnum>.StringToEnum(i)).ToArray();
            }

            var valAsInt = value as int[];
            if (valAsInt != null)
            {
                // Unboxing a boxed int as TClrEnum succeeds only when the enum's underlying type
                // is int.
                return valAsInt.Select(i => (TClrEnum)(object)i).ToArray();
            }

            var valAsClr = value as TClrEnum[];
            if (valAsClr != null)
            {
                return valAsClr;
            }

            throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "don't know how to convert values of type '{0}'", value.GetType().Name));
        }
    }
}
