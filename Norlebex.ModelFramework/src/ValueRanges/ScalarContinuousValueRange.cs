using System;
using System.Globalization;
using System.Linq;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
	/// <summary>
	/// an element class that describes a value range (s. <see cref="IValueRange{T}"/>) of 
	/// scalar domain type that is structured such that it fully defines a subset of 
	/// the scalar value types by exactly two bounds, the lower and upper bound.
	/// <para/>
	/// Usually, these will be used in conjunction with value classes that provide a value comparison 
	/// function, but beware that the value range defines a range by a total order, which means if 
	/// the explicit comparison function defines a different order on the total value range there is 
	/// no guarantee that the value is actually from the range when its bounds match the given bounds.
	/// <para/>
	/// E.g., if you define a value range from (1,0) .. (1,1000) for 2D points, you do not realy know 
	/// whether a point will be in the range even if both the x- and the y-value match the bounds.
	/// </summary>
	/// <typeparam name="T">the scalar value domain type.</typeparam>
	public class ScalarContinuousValueRange<T> : IScalarContinuousValueRange<T>, IScalarValueRange<T>
		where T : struct, IComparable<T>
	{
		/// <summary>
		/// the lower bound
		/// </summary>
		private T _minValue;

		/// <summary>
		/// the upper bound
		/// </summary>
		private T _maxValue;

		/// <summary>
		/// the null value in range information.
		/// </summary>
		private bool _isNullInRange;

		/// <summary>
		/// n/a
		/// </summary>
		public virtual bool IsNullInRange
		{
			get
			{
				return _isNullInRange;
			}
			protected set
			{
				_isNullInRange = value;
			}
		}

		/// <summary>
		/// n/a
		/// </summary>
		public virtual T MinValue
		{
			get
			{
				return _minValue;
			}
			protected set
			{
				_minValue = value;
			}
		}
		
		/// <summary>
		/// n/a
		/// </summary>
		public virtual T MaxValue
		{
			get
			{
				return _maxValue;
			}
			protected set
			{
				_maxValue = value;
			}
		}

		/// <summary>
		/// n/a
		/// </summary>
		public IScalarContinuousValueRange<T> Intersect(IScalarContinuousValueRange<T> other)
		{
			ModelFrameworkGuard.ArgumentNotNull(other, "other");

			// Bounds are inclusive, so the intersection is the larger of the two minimums and the
			// smaller of the two maximums. E.g. [1..10] and [5..20] give [5..10].
			T min1 = (MinValue.CompareTo(other.MinValue) >= 0) ? MinValue : other.MinValue;
			T max1 = (MaxValue.CompareTo(other.MaxValue) <= 0) ? MaxValue : other.MaxValue;

			// Disjoint ranges yield null rather than an empty range. Touching bounds such as
			// [1..5] and [5..9] still give the one-value range [5..5].
			if (max1.CompareTo(min1) < 0)
			{
				return null;
			}

			// Null stays allowed only when both ranges allow it.
			bool isNullInRange1 = IsNullInRange && other.IsNullInRange;
			
			return new ScalarContinuousValueRange<T>(min1, max1, isNullInRange1);
		}

		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="minValue">the lower bounds (incl.)</param>
		/// <param name="maxValue">the upper bounds (incl.)</param>
		public ScalarContinuousValueRange(T minValue, T maxValue)
			: this(minValue, maxValue, false)
		{
		}
		
		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="minValue">the lower bounds (incl.)</param>
		/// <param name="maxValue">the upper bounds (incl.)</param>
		public ScalarContinuousValueRange(T minValue, T maxValue, bool isNullInRange)
		{
			_minValue = minValue;
			_maxValue = maxValue;
			_isNullInRange = isNullInRange;
		}

		protected ScalarContinuousValueRange()
		{
		}

		/// <summary>
		/// n/a
		/// </summary>
		public bool Contains(T value)
		{
			// Both bounds are inclusive, and only CompareTo decides membership, so a custom
			// comparison order governs what counts as inside.
			return !LessThan(value, _minValue) && !LargerThan(value, _maxValue);
		}
		
		/// <summary>
		/// Untyped form of <see cref="Contains(T)"/>; a value of another type is not in range.
		/// </summary>
		public bool Contains(object value)
		{
			if (value == null)
			{
				return IsNullInRange;
			}
			return value is T && Contains((T)value);
		}

		/// <summary>
		/// n/a
		/// </summary>
		public bool ContainsRange(IValueRange otherRange)
		{
			ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange");
			// Only ranges assignable to the scalar continuous interface can be compared; any other
			// range type is rejected by the guard.
			ModelFrameworkGuard.TypeIsAssignableFromType(otherRange.GetType(), typeof(IScalarContinuousValueRange<T>), "otherRange");
			
			// A range that admits null cannot be contained in one that does not, whatever the
			// bounds.
			if (otherRange.IsNullInRange && !this.IsNullInRange)
			{
				return false;
			}

			IScalarContinuousValueRange<T> otherRange_ = (IScalarContinuousValueRange<T>)otherRange;
			// Because the range is a total-order interval, checking the two bounds of the other
			// range is enough.
			return Contains(otherRange_.MinValue) && Contains(otherRange_.MaxValue);
		}
		
		/// <summary>
		/// n/a
		/// </summary>
		public T Truncate(T value)
		{
			// An inverted range (max below min) has no value to clamp to, so clamping fails
			// instead of returning a bound.
			if (LessThan(_maxValue, _minValue))
			{
				throw new InvalidOperationException(string.Format(
					CultureInfo.InvariantCulture, 
					"cannot calculate a truncation result since the value range is empty. (min={0}, max={1})",
					_minValue,
					_maxValue));
			}

			// Values below the range clamp to MinValue and values above it clamp to MaxValue. E.g.
			// in [0..100], -5 becomes 0 and 250 becomes 100.
			if (LessThan(value, _minValue))
			{
				return _minValue;
			}

			if (LargerThan(value, _maxValue))
			{
				return _maxValue;
			}

			return value;
		}

		public bool TryForceToRange(ref T value, out bool valueChanged)
		{
			if (LessThan(_maxValue, _minValue))
			{
				throw new InvalidOperationException(string.Format(
					CultureInfo.InvariantCulture, 
					"cannot calculate a truncation result since the value range is empty. (min={0}, max={1})",
					_minValue,
					_maxValue));
			}

			// Clamping always succeeds for a non-empty range, so this overload never returns
			// false; valueChanged tells whether clamping happened.
			valueChanged = false;
			if (LessThan(value, _minValue))
			{
				valueChanged = true;
				value = _minValue;
				return true;
			}

			if (LargerThan(value, _maxValue))
			{
				valueChanged = true;
				value = _maxValue;
				return true;
			}

			// value is really unchanged
			return true;
		}

		public bool TryForceToRange(ref object value, out bool valueChanged)
		{
			// Null can't be clamped, so it succeeds only if the range admits null. Otherwise it
			// fails with valueChanged set.
			if (value == null)
			{
				if (IsNullInRange)
				{
					valueChanged = false;
					return true;
				}
				
				valueChanged = true;
				return false;
			}

			T value_ = new T();
			
			Type vt = value.GetType();
			if (vt.Equals(typeof(T)))
			{
				value_ = (T)value;
			}
			else if (vt.Name == "QuantizedValue`1")
			{
				value_ = (T)vt.GetProperty("Value").GetValue(value, null);
			}
			else
			{
				// Any other type cannot be brought into range, so it fails without touching value.
				valueChanged = true;
				return false;
			}

			if (TryForceToRange(ref value_, out valueChanged))
			{
				// On success, value is replaced by the clamped T, so a wrapped input comes back
				// unwrapped.
				value = value_;
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// same as (a &lt; b)
		/// </summary>
		/// <param name="a">the left operand</param>
		/// <param name="b">the right operand</param>
		public static bool LessThan(T a, T b)
		{
			return a.CompareTo(b) < 0;
		}

		/// <summary>
		/// same as (a &gt; b)
		/// </summary>
		/// <param name="a">the left operand</param>
		/// <param name="b">the right operand</param>
		public static bool LargerThan(T a, T b)
		{
			return a.CompareTo(b) > 0;
		}
	}
}
