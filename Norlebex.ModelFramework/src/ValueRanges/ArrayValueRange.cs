using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Base for array ranges: holds the allowed length bounds (inclusive) and whether a null array
    /// counts as in range. Item checks are passed in by the caller, so one instance can test arrays
    /// of several item types.
    /// </summary>
    public abstract class ArrayValueRange
    {
        private int _minArrayLength;
        private int _maxArrayLength;
        private bool _isNullInRange;

        public virtual bool IsNullInRange
        {
            get { return _isNullInRange; }
            protected set { _isNullInRange = value; }
        }

        public virtual int MinArrayLength
        {
            get { return _minArrayLength; }
            protected set { _minArrayLength = value; }
        }

        public virtual int MaxArrayLength
        {
            get { return _maxArrayLength; }
            protected set { _maxArrayLength = value; }
        }

        protected ArrayValueRange(int minArrayLen, int maxArrayLen)
            : this(minArrayLen, maxArrayLen, false)
        {
        }

        protected ArrayValueRange(int minArrayLen, int maxArrayLen, bool isNullInRange)
        {
            _minArrayLength = minArrayLen;
            _maxArrayLength = maxArrayLen;
            _isNullInRange = isNullInRange;
        }

        protected ArrayValueRange()
        {
        }

        /// <summary>
        /// A null list is judged only by IsNullInRange. Otherwise both the length bounds and every
        /// item must pass, and an empty list passes the item check when its length is allowed.
        /// </summary>
        internal bool Contains<TItem>(IScalarValueRange<TItem> itemValueRange, IList<TItem> value)
        {
            if (value == null)
            {
                return IsNullInRange;
            }

            if (value.Count < _minArrayLength || value.Count > _maxArrayLength)
            {
                return false;
            }

            return value.All(item => itemValueRange.Contains(item));
        }

        /// <summary>
        /// forces a given array to be within the range. if the given array's actual length
        /// is less than minimal length - sets it to cloned array of minimal length of
        /// the default value. if it's too large - returns a cloned array of
        /// maximal length of the old values. also, all the values in the array
        /// are forces into the itemValueRange
        /// </summary>
        /// <param name="value"></param>
        /// <param name="itemValueRange"></param>
        /// <param name="itemDefaultValue"></param>
        /// <returns></returns>
        public bool TryForceToRange<TItem>(ref IList<TItem> value, IScalarValueRange<TItem> itemValueRange, TItem itemDefaultValue, out bool arrayLengthChanged, out bool itemValueChanged)
        {
            // Both flags start false so that every early return leaves them in a defined state.
            arrayLengthChanged = itemValueChanged = false;

            if (value == null)
            {
                if (IsNullInRange)
                {
                    return true;
                }
                else
                {
                    // A null that is not allowed cannot be repaired here, so both flags report a
                    // change and the call fails.
                    arrayLengthChanged = true;
                    itemValueChanged = true;
                    return false;
                }
            }

            // With min above max, no length would satisfy the range. Throwing here stops the clamp
            // below from silently picking min.
            if (_minArrayLength > _maxArrayLength)
            {
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                                  "operation cannot be performed since the minmal array length is larger than the maximal array range. (min={0}, max={1})", _minArrayLength, _maxArrayLength));
            }

            var newValue = value;
            var oldLength = value.Count;
            // Clamps the length into [min, max]. With min=2 and max=5, a length of 7 becomes 5, a
            // length of 0 becomes 2, and a length of 3 stays 3.
            var newLength = Math.Max(_minArrayLength, Math.Min(_maxArrayLength, value.Count));

            if (newLength != oldLength)
            {
                // new length - must change the container length
                arrayLengthChanged = true;

                // may throw exception if itemDefaultValue is not within the range!
                itemValueRange.AssertDefaultValueIsValid(itemDefaultValue);
                // This may return a new instance when the input is an array. The original list is
                // replaced through the ref only after every item fits.
                newValue = ChangeContainerSize(value, newLength, itemDefaultValue);
            }

            // now fit each item to range.
            for (var i = 0; i < Math.Min(oldLength, newLength); i++)
            {
                // Only positions that came from the old list are checked. Padded positions hold
                // the default, which was validated just above.
                var itemValue = newValue[i];
                bool changed;
                if (itemValueRange.TryForceToRange(ref itemValue, out changed))
                {
                    newValue[i] = itemValue;
                }
                else
                {
                    // On failure the caller's list is left unreplaced, although a list resized in
                    // place has already changed and earlier items may already be rewritten.
                    itemValueChanged = true;
                    return false;
                }

                itemValueChanged = itemValueChanged || changed;
            }

            value = newValue;
            return true;
        }

        /// <summary>
        /// Containment needs the other range's length bounds inside this one's, no null unless this
        /// range allows null, and its item range inside this item range.
        /// </summary>
        public bool ContainsRange(IScalarValueRange thisItemRange, IArrayValueRange otherRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(thisItemRange, "thisItemRange");
            ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange");

            if (otherRange.MinArrayLength < MinArrayLength || otherRange.MaxArrayLength > MaxArrayLength)
            {
                return false;
            }

            if (otherRange.IsNullInRange && !IsNullInRange)
            {
                return false;
            }

            return thisItemRange.ContainsRange(otherRange.ItemValueRange);
        }

        /// <summary>
        /// changes the container collection length. the actual instance of the container
        /// may be changed. returns the new, resized container.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="newLength"></param>
        /// <returns></returns>
        public static IList<TItem> ChangeContainerSize<TItem>(IList<TItem> container, int newLength, TItem itemDefaultValue)
        {
            // Arrays are copied into a new array of the same element type. Other lists are resized
            // in place and the same instance is returned.
            ModelFrameworkGuard.ArgumentNotNull(container, "container");

            if (container.Count == newLength)
            {
                return container;
            }

            var type = container.GetType();
            if (type.IsArray)
            {
                // Uses the runtime element type, so a derived element type is kept in the copy.
                var newArray = Array.CreateInstance(type.GetElementType(), newLength);
                Array.Copy((Array)container, newArray, Math.Min(container.Count, newLength));

                var ret = ((IList<TItem>)newArray);
                // Pads only the positions beyond the copied part. Growing a 2-item array to 4 sets
                // indexes 2 and 3 to the default.
                for (var i = Math.Min(container.Count, newLength); i < newLength; i++)
                {
                    ret[i] = itemDefaultValue;
                }
                return ret;
            }

            // careful: must check if length is -lesser- -so-that- add
            // while length is -larger- -so-that- remove because we make no assumptions
            // as to the default value and we must NOT add EVEN MORE items
            while (container.Count < newLength)
            {
                container.Add(itemDefaultValue);
            }

            while (container.Count > newLength)
            {
                // Removes from the end so the leading items keep their positions.
                container.RemoveAt(container.Count - 1);
            }

            return container;
        }
    }
}
