using System;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
	/// <summary>
	/// a value range of the array of String domain <see cref="System.String"/>. 
	/// </summary>
	public class StringArrayValueRange : ArrayValueRange<string>, IStringArrayValueRange
	{
		/// <summary>
		/// n/a
		/// </summary>
		public virtual IStringValueRange ItemRange
		{
			get
			{
				// The item range is stored in the base class untyped; this cast relies on the
				// constructors only ever passing an IStringValueRange.
				return (IStringValueRange)ItemValueRange;
			}
			protected set 
			{
				// Protected so that derived classes can replace the item range; the base storage
				// is shared.
				ItemValueRange = value;
			}
		}

		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="minArrayLen">the minimum array length (incl.)</param>
		/// <param name="maxArrayLen">the maximum array length (incl.)</param>
		/// <param name="itemRange">
		/// the value range for all valid array items (see <see cref="ArrayValueRange{T}.ItemValueRange"/>).
		/// </param>		
		public StringArrayValueRange(int minArrayLen, int maxArrayLen, IStringValueRange itemRange)
			: this(minArrayLen, maxArrayLen, itemRange, false)
		{ 
		}

		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="minArrayLen">the minimum array length (incl.)</param>
		/// <param name="maxArrayLen">the maximum array length (incl.)</param>
		/// <param name="itemRange">
		/// the value range for all valid array items (see <see cref="ArrayValueRange{T}.ItemValueRange"/>).
		/// </param>		
		/// <param name="isNullInRange">the null in range flag (s. <see cref="IValueRange.IsNullInRange"/>).</param>
		public StringArrayValueRange(int minArrayLen, int maxArrayLen, IStringValueRange itemRange, bool isNullInRange)
			: base(minArrayLen, maxArrayLen, itemRange, isNullInRange)
		{
		}

		/// <summary>
		/// Leaves lengths and item range at their defaults for derived classes to set.
		/// </summary>
		protected StringArrayValueRange()
		{
		}
	}
}
