/*
 * Set range over bool values. The parameterless constructors allow both true and false, while the
 * others take a caller-chosen subset.
 */
using System.Collections.Generic;

namespace Norlebex.ModelFramework.ValueRanges
{
    public class BoolValueRange : SetValueRange<bool>, IBoolValueRange
    {
        /// <summary>
        /// Shared by the full-range constructors; SetValueRange copies it into its own HashSet.
        /// </summary>
        private static readonly bool[] _trueFalse = new[] { true, false };

        public BoolValueRange(IEnumerable<bool> items) : this(items, false) { }
        public BoolValueRange(IEnumerable<bool> items, bool isNullInRange) : base(items, isNullInRange) { }

        public BoolValueRange()
            : base(_trueFalse)
        {
        }

        public BoolValueRange(bool isNullInRange)
            : base(_trueFalse, isNullInRange)
        {
        }
    }
}
