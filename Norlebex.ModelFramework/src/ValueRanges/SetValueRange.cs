using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Range made of an explicit set of allowed values, with an optional truncator that maps values
    /// outside the set to an allowed one. Duplicates in the input collapse in the HashSet.
    /// </summary>
    public class SetValueRange<T> : ISetValueRange<T>, IEquatable<SetValueRange<T>>
    {
        private HashSet<T> _set;
        private readonly Func<SetValueRange<T>, T, T> _truncator;
        private bool _isNullInRange;

        public virtual bool IsNullInRange
        {
            get { return _isNullInRange; }
            protected set { _isNullInRange = value; }
        }

        public virtual IEnumerable<T> Items
        {
            get { return _set; }
            // Copies the input into a new set, so later changes to the source sequence do not
            // affect the range.
            protected set { _set = new HashSet<T>(value); }
        }

        public bool SupportsTruncation
        {
            get { return _truncator != null; }
        }

        public SetValueRange(IEnumerable<T> items, Func<SetValueRange<T>, T, T> customTruncator)
        {
            ModelFrameworkGuard.ArgumentNotNull(items, "items");

            _truncator = customTruncator;
            _set = new HashSet<T>(items);
        }

        public SetValueRange(IEnumerable<T> items)
            : this(items, (Func<SetValueRange<T>, T, T>)null)
        {
        }

        /// <summary>
        /// This constructor never sets a truncator, so values outside the set cannot be forced into
        /// range.
        /// </summary>
        public SetValueRange(IEnumerable<T> items, bool isNullInRange)
            : this(items, (Func<SetValueRange<T>, T, T>)null)
        {
            _isNullInRange = isNullInRange;
        }

        protected SetValueRange()
        {
        }

        /// <summary>
        /// returns true if the set is empty.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEmpty()
        {
            return _set.Count == 0;
        }

        /// <summary>
        /// returns the number of items in the set range.
        /// </summary>
        public int ItemCount
        {
            get { return _set.Count; }
        }

        /// <summary>
        /// returns a new set containing the items intersecting the given
        /// other set.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public ISetValueRange<T> Intersect(ISetValueRange<T> other)
        {
            ModelFrameworkGuard.ArgumentNotNull(other, "other");

            // The result holds only items of the other set that are also in this set. It has no
            // truncator, and IsNullInRange is false.
            var newItems = new List<T>(_set.Count);

            foreach (var item in other.Items)
            {
                if (Contains(item))
                {
                    newItems.Add(item);
                }
            }

            return new SetValueRange<T>(newItems);
        }

        /// <summary>
        /// returns true if the value is contained in the range.
        /// </summary>
        public bool Contains(T val)
        {
            // Null is judged only by IsNullInRange for reference types, because a HashSet lookup
            // would ignore that flag.
            if (!typeof(T).IsValueType && val == null)
            {
                return IsNullInRange;
            }

            return _set.Contains(val);
        }

        public bool Contains(object val)
        {
            if (val == null)
            {
                return IsNullInRange;
            }

            // A boxed value of another type is out of range. A boxed int does not match a set of
            // long.
            if (!(val is T))
            {
                return false;
            }

            return Contains((T)val);
        }

        /// <summary>
        /// returns true if the range logically contains the given other range.
        /// </summary>
        public bool ContainsRange(IValueRange otherRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange");
            // The other range must be a set of the same T. Containment means the null rule and
            // every item are included.
            ModelFrameworkGuard.TypeIsAssignableFromType(otherRange.GetType(), typeof(ISetValueRange<T>), "otherRange");

            if (otherRange.IsNullInRange && !IsNullInRange)
            {
                return false;
            }

            var otherSetValueRange = (ISetValueRange<T>)otherRange;
            foreach (var val in otherSetValueRange.Items)
            {
                if (!Contains(val))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// in case the set supports truncation of values, this method is available for
        /// computing a truncated value. if truncation is not supported, an exceptrion
        /// will be thrown. it is up to the caller to decide if they want a value
        /// to be uses as-is or truncated.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public T Truncate(T value)
        {
            // Throws when no truncator was given. The truncated result is also checked against the
            // set.
            ValueRangeHelpers.AssertTruncatorPresent(_truncator);

            // ReSharper disable PossibleNullReferenceException
            return (ValueRangeHelpers.AssertTruncationResultIsValid(this, _truncator(this, value)));
            // ReSharper restore PossibleNullReferenceException
        }

        public bool TryForceToRange(ref T value, out bool valueChanged)
        {
            if (Contains(value))
            {
                valueChanged = false;
                return true;
            }

            valueChanged = true;
            // Null is out of range here, since Contains already returned false, and a truncator is
            // never asked to replace it.
            if (!typeof(T).IsValueType && value == null)
            {
                return false;
            }

            if (_truncator != null)
            {
                // ReSharper disable PossibleNullReferenceException
                value = ValueRangeHelpers.AssertTruncationResultIsValid(this, _truncator(this, value));
                return true;
                // ReSharper restore PossibleNullReferenceException
            }

            return false;
        }

        public bool TryForceToRange(ref object value, out bool valueChanged)
        {
            if (value == null)
            {
                if (IsNullInRange)
                {
                    valueChanged = false;
                    return true;
                }
                else
                {
                    valueChanged = true;
                    return false;
                }
            }

            if (!(value is T))
            {
                valueChanged = true;
                return false;
            }

            var typedValue = (T)value;
            if (TryForceToRange(ref typedValue, out valueChanged))
            {
                value = typedValue;
                return true;
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return Equals(obj as SetValueRange<T>);
        }

        public override int GetHashCode()
        {
            // Summing per-item values makes the hash independent of set order, which Equals also
            // ignores. The modulo keeps each term within (-1024, 1024), so the sum cannot overflow
            // for sets of realistic size.
            int accumulator = 0;

            foreach (var value in _set)
            {
                // A null item in a set of a reference type would throw here.
                accumulator += value.GetHashCode() % 1024;
            }

            return accumulator;
        }

        public bool Equals(SetValueRange<T> other)
        {
            if (other == null)
            {
                return false;
            }

            // Equal counts together with one-way containment prove equality only because the sets
            // hold no duplicates. Truncator and IsNullInRange are not compared.
            if (ItemCount != other.ItemCount)
            {
                return false;
            }

            foreach (var otherItem in other.Items)
            {
                if (!Contains(otherItem))
                {
                    return false;
                }
            }

            // at this count, we are sure that both collections are of same length
            // and any element in the other is contained in the range. since the range's items
            // cannot be duplicated and both collections are of same length - they are equal.
            return true;
        }
    }
}
