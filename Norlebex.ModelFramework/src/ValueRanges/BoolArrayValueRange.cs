/*
 * Array value range for bool items. Length limits, null handling, containment and forcing all come
 * from ArrayValueRange<bool>, and the item range is exposed as an IBoolValueRange.
 */
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.ValueRanges
{
    public class BoolArrayValueRange : ArrayValueRange<bool>, IBoolArrayValueRange
    {
        public virtual IBoolValueRange ItemRange
        { 
            // The cast holds because the constructors and this setter store only IBoolValueRange
            // instances as the base item range.
            get { return (IBoolValueRange)base.ItemValueRange;  }
            protected set { base.ItemValueRange = value; }
        }

        public BoolArrayValueRange(int minArrayLen, int maxArrayLen, IBoolValueRange itemRange) : this(minArrayLen, maxArrayLen, itemRange, false) { }
        public BoolArrayValueRange(int minArrayLen, int maxArrayLen, IBoolValueRange itemRange, bool isNullInRange) : base(minArrayLen, maxArrayLen, itemRange, isNullInRange) { }

        protected BoolArrayValueRange() { }
    }
}
