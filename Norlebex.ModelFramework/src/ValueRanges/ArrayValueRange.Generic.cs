using System.Collections.Generic;
using System.Linq;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// base class for value range classes in M1. TItem is the .NET typ correspondig
    /// to one of the M1 base types. this class is abstract so the items may be
    /// specific enum types as well as generic base .NET types.
    /// </summary>
    public abstract class ArrayValueRange<TItem> : ArrayValueRange, IArrayValueRange<TItem>
    {
        /// <summary>
        /// Items of an array are always checked against this range. The constructors with arguments
        /// reject null.
        /// </summary>
        private IScalarValueRange<TItem> _itemValueRange;

        /// <summary>
        /// the range which all allowed array items must be contained in
        /// </summary>
        public virtual IScalarValueRange<TItem> ItemValueRange
        {
            get { return _itemValueRange; }
            protected set { _itemValueRange = value; }
        }

        /// <summary>
        /// Gives non-generic callers the same item range through the untyped interface.
        /// </summary>
        IScalarValueRange IArrayValueRange.ItemValueRange
        {
            get { return _itemValueRange; }
        }

        /// <summary>
        /// ctor
        /// </summary>
        protected ArrayValueRange(int minArrayLen, int maxArrayLen, IScalarValueRange<TItem> itemRange)
            : this(minArrayLen, maxArrayLen, itemRange, false)
        {
        }

        protected ArrayValueRange(int minArrayLen, int maxArrayLen, IScalarValueRange<TItem> itemRange, bool isNullInRange)
            : base(minArrayLen, maxArrayLen, isNullInRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(itemRange, "itemRange");
            _itemValueRange = itemRange;
        }

        protected ArrayValueRange()
        {
        }

        /// <summary>
        /// Determines whether the specified list contains a strongly-typed collection.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value contains; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(IList<TItem> value)
        {
            // Null is handled here before delegating, so the base check receives the typed item
            // range.
            if (value == null)
            {
                return IsNullInRange;
            }

            // this will defer from the general Contains(TItem) in that each item is contained in the appropraite container.
            return Contains(_itemValueRange, value);
        }

        /// <summary>
        /// Determines whether the specified value contains.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value contains; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(object value)
        {
            // A value that is not an IList<TItem> is out of range rather than converted. An int
            // list does not match a long range.
            if (value == null)
            {
                return IsNullInRange;
            }
            var typedValue = value as IList<TItem>;
            if (typedValue == null)
            {
                return false;
            }
            return Contains(typedValue);
        }

        /// <summary>
        /// returns true if the range logically contains the given other range.
        /// </summary>
        public bool ContainsRange(IValueRange otherRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange");
            // The guard rejects ranges that are not array ranges before the cast below.
            ModelFrameworkGuard.TypeIsAssignableFromType(otherRange.GetType(), typeof(IArrayValueRange), "otherRange");
            return ContainsRange(ItemValueRange, (IArrayValueRange)otherRange);
        }

        /// <summary>
        /// forces a given array to be within the range. if the given array's actual length
        /// is less than minimal length - sets it to cloned array of minimal length of
        /// the default value. if it's too large - returns a cloned array of
        /// maximal length of the old values. also, all the values in the array
        /// are forces into the itemValueRange
        /// </summary>
        /// <param name="array"></param>
        /// <param name="itemDefaultValue"></param>
        /// <returns></returns>
        public bool TryForceToRange(ref IList<TItem> array, TItem itemDefaultValue, out bool arrayLengthChanged, out bool itemValueChanged)
        {
            // Forwards to the base with this range's own item range.
            return TryForceToRange(ref array, _itemValueRange, itemDefaultValue, out arrayLengthChanged, out itemValueChanged);
        }

        public bool TryForceToRange(ref object value, object itemDefaultValue, out bool arrayLengthChanged, out bool itemValueChanged)
        {
            // A non-null value of the wrong list type cannot be fixed, so both flags report a
            // change and the call fails.
            if (value != null && !(value is IList<TItem>))
            {
                arrayLengthChanged = true;
                itemValueChanged = true;
                return false;
            }

            var typedValue = (IList<TItem>)value;
            // The default is cast unchecked, so a default of the wrong type throws
            // InvalidCastException instead of returning false.
            if (TryForceToRange(ref typedValue, (TItem)itemDefaultValue, out arrayLengthChanged, out itemValueChanged))
            {
                // The resized list is written back only on success. A null that is allowed also
                // ends here and stays null.
                value = typedValue;
                return true;
            }

            return false;
        }
    }
}
