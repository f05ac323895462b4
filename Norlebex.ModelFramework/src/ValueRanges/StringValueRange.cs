using System;
using System.Linq;
using System.Text;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
	/// <summary>
	/// an element class for string value ranges (s. <see cref="IStringValueRange"/>).
	/// </summary>
	public class StringValueRange : IStringValueRange
	{
		/// <summary>
		/// the min length bounds (incl.)
		/// </summary>
		private int _minLength;

		/// <summary>
		/// the max length bounds (incl.)
		/// </summary>
		private int _maxlength;

		/// <summary>
		/// the null value in range information.
		/// </summary>
		private bool _isNullInRange;

		/// <summary>
		/// the regex pattern that forces a string into the range.
		/// </summary>
		private string _pattern;
		
		/// <summary>
		/// the expanded regex that is used to test for constraint violation.
		/// </summary>
		private System.Text.RegularExpressions.Regex _patternRe;

		/// <summary>
		/// the truncation function (s. <see cref="IStringValueRange.Truncator"/>).
		/// </summary>		
		private readonly Func<StringValueRange, string, string> _truncator;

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
		public virtual int MinLength
		{
			get
			{
				return _minLength;
			}
			protected set
			{
				_minLength = value;
			}
		}

		/// <summary>
		/// n/a
		/// </summary>
		public virtual int MaxLength
		{
			get
			{
				return _maxlength;
			}
			protected set
			{
				_maxlength = value;
			}
		}

		/// <summary>
		/// n/a
		/// </summary>
		public virtual string Pattern
		{
			get
			{
				return _pattern;
			}
			protected set
			{
				// The compiled regex is built lazily from the pattern, so changing the pattern
				// must drop the cached one.
				_pattern = value;
				/// Invalidate calculated regex pattern value
				/// (the expanded regex searching for constraint violation)
				_patternRe = null;
			}
		}
		
		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="minLength">the minimum length (incl.)</param>
		/// <param name="maxLength">the maximum length (incl.)</param>
		public StringValueRange(int minLength, int maxLength)
			: this(minLength, maxLength, null, DefaultTruncator)
		{
			/// nop, .ctor
		}

		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="minLength">the minimum length (incl.)</param>
		/// <param name="maxLength">the maximum length (incl.)</param>
		/// <param name="isNullInRange">the null value in range flag (s. <see cref="IStringValueRange.IsNullInRange"/>).</param>
		public StringValueRange(int minLength, int maxLength, bool isNullInRange)
			: this(minLength, maxLength, null, DefaultTruncator)
		{
			// Set after chaining because the chained private constructor takes no null flag and
			// leaves it false.
			_isNullInRange = isNullInRange;
		}

		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="minLength">the minimum length (incl.)</param>
		/// <param name="maxLength">the maximum length (incl.)</param>
		/// <param name="truncator">the truncation function (s. <see cref="IStringValueRange.Truncator"/>).</param>
		public StringValueRange(int minLength, int maxLength, Func<StringValueRange, string, string> truncator)
			: this(minLength, maxLength, null, truncator)
		{
			/// nop, .ctor
		}

		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="pattern">a regex pattern string (s. <see cref="IStringValueRange.Pattern"/>).</param>
		/// <param name="truncator">the truncation function (s. <see cref="IStringValueRange.Truncator"/>).</param>
		public StringValueRange(string pattern, Func<StringValueRange, string, string> truncator)
			: this(0, int.MaxValue, pattern, truncator)
		{
			/// nop, .ctor
		}

		/// <summary>
		/// c'tor
		/// </summary>
		protected StringValueRange()
		{
			/// nop, inheritance API
		}


		/// <summary>
		/// c'tor - use explicit <see cref="StringValueRange"/> implementation,
		/// </summary>
		/// <param name="minLength">the minimum length (incl.)</param>
		/// <param name="maxLength">the maximum length (incl.)</param>
		/// <param name="pattern">a regex pattern string (s. <see cref="IStringValueRange.Pattern"/>).</param>
		/// <param name="truncator">the truncation function (s. <see cref="IStringValueRange.Truncator"/>).</param>
		private StringValueRange(int minLength, int maxLength, string pattern, Func<StringValueRange, string, string> truncator)
		{
			_minLength = minLength;
			_maxlength = maxLength;
			_pattern = pattern;
			_truncator = truncator;
		}

		/// <summary>
		/// n/a
		/// </summary>
		public bool Contains(string value)
		{
			if (value == null)
			{
				return IsNullInRange;
			}

			// Length bounds are inclusive and are checked before the pattern, so a too-long string
			// is rejected without running the regex.
			if (value.Length < _minLength || value.Length > _maxlength)
			{
				return false;
			}

			if (_pattern != null)
			{
				if (_patternRe == null)
				{
					// Compiled on first use and cached. A pattern that is not a valid regex
					// therefore throws here, not in the constructor.
					_patternRe = new System.Text.RegularExpressions.Regex(_pattern);
				}

				// IsMatch succeeds on any matching substring unless the pattern is anchored
				// itself.
				if (!_patternRe.IsMatch(value))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// same as <see cref="IScalarValueRange.Contains"/>.
		/// </summary>
		public bool Contains(object value)
		{
			if (value == null)
			{
				return IsNullInRange;
			}

			// Non-string values are never in range, even if their text would fit.
			string valueString = value as string;
			if (valueString == null)
			{
				return false;
			}

			return Contains(valueString);
		}
				
		/// <summary>
		/// n/a
		/// </summary>
		public bool ContainsRange(IValueRange otherRange)
		{
			ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange");
			ModelFrameworkGuard.TypeIsAssignableFromType(otherRange.GetType(), typeof(IStringValueRange), "otherRange");
			
			if (otherRange.IsNullInRange && !this.IsNullInRange)
			{
				return false;
			}

			IStringValueRange otherRangeS = (IStringValueRange)otherRange;
			// Length limits are compared; a range with a pattern is only taken to contain a range
			// with the identical pattern.
			if (otherRangeS.MinLength < this.MinLength ||
				otherRangeS.MaxLength > this.MaxLength ||
				(this.Pattern != null && this.Pattern != otherRangeS.Pattern))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// n/a
		/// </summary>
		public bool TryForceToRange(ref string value, out bool valueChanged)
		{
			// In-range values, including an admitted null, are left untouched.
			if (Contains(value))
			{
				valueChanged = false;
				return true;
			}

			/*
			 * Invariant: value not in range.
			 */
			
			valueChanged = true;

			// A null that is not in range can't be repaired by truncation.
			if (value == null)
			{
				return false;
			}

			// The truncator's result is passed through a validity assertion; without a truncator,
			// out-of-range strings simply fail.
			if (_truncator != null)
			{
				// The default truncator only fixes length, so a pattern violation still remains
				// after it.
				value = ValueRangeHelpers.AssertTruncationResultIsValid(this, _truncator(this, value));
				return true;
			}

			return false;
		}

		/// <summary>
		/// n/a
		/// </summary>
		public bool TryForceToRange(ref object value, out bool valueChanged)
		{
			if (value == null)
			{
				if (this.IsNullInRange)
				{
					valueChanged = false;
					return true;
				}
				
				valueChanged = true;
				return false;
			}

			// Only strings can be forced; other types fail with valueChanged set and value kept.
			string valueString = value as string;
			if (valueString == null)
			{
				valueChanged = true;
				return false;
			}

			if (TryForceToRange(ref valueString, out valueChanged))
			{
				value = valueString;
				return true;
			}

			return false;
		}

		/// <summary>
		/// the predefined string truncation function (see <see cref="Truncator"/>, <see cref="DefaultTruncator(int, int, string)"/>).
		/// </summary>
		/// <param name="vr">the string value range (s. <see cref="IStringValueRange"/>)</param>
		/// <param name="value">the string value to truncate.</param>
		public static string DefaultTruncator(StringValueRange vr, string value)
		{
			return DefaultTruncator(vr.MinLength, vr.MaxLength, value);
		}

		/// <summary>
		/// the predefined string truncation function (see <see cref="Truncator"/>, <see cref="DefaultTruncator(StringValueRange, String)"/>).
		/// <para/>
		/// If the input string <code>value</code> is null, the expression <code>return value;</code> is executed, i.e., null is returned.
		/// <para/>
		/// If the input string exceeds the maximum allowed string length, the string will simply be truncated, e.g., "123453457" 
		/// becomes "12345" of length = 5 if the maximum length allowed by the value range is 5.
		/// <para/>
		/// If the input string falls below (!) the minimum number of characters allowed, the string will simply be 
		/// expanded by adding blank spaces (" ") at the end until the string reaches the minimum number of 
		/// characters required by the current value range. E.g., "12" becomes "12   " of length == 5, the minimum 
		/// number of characters required by the current value range is 5.
		/// </summary>
		/// <param name="value">the string value to truncate.</param>
		/// <param name="minLength">the minimum length (incl.)</param>
		/// <param name="maxLength">the maximum length (incl.)</param>
		public static string DefaultTruncator(int minLength, int maxLength, string value)
		{
			if (value == null)
			{
				return value;
			}

			// Too-long strings are cut to exactly maxLength characters; padding is never needed
			// then.
			if (value.Length > maxLength)
			{
				return value.Substring(0, maxLength);
			}

			// Too-short strings are padded with trailing spaces. E.g. "12" with minLength 5
			// becomes "12   ".
			if (value.Length < minLength)
			{
				System.Text.StringBuilder sboExpanded = new System.Text.StringBuilder(value);
				while (sboExpanded.Length < minLength)
				{
					sboExpanded.Append(' ');
				}

				return sboExpanded.ToString();
			}

			return value;
		}
	}
}
