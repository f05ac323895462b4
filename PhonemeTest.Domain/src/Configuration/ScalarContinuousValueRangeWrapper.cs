/*
 * Exposes one integer range property of a parent object, located by name through reflection, as
 * separately readable and writable MinValue and MaxValue. Reads always go to the parent's current
 * value, and each setter replaces the whole range object while keeping the other bound.
 */
using Norlebex.ModelFramework.ValueRanges;

namespace Norlebex.PhonemeTest.Domain.Configuration
{
    public class ScalarContinuousValueRangeWrapper<T> : IScalarContinuousValueRangeWrapper
    {
        private readonly T _parent;
        /// <summary>
        /// Must name a public property on the parent's runtime type that holds an
        /// IScalarContinuousValueRange&lt;int&gt;.
        /// </summary>
        private readonly string _propertyName;

        public ScalarContinuousValueRangeWrapper(T parent, string propertyName)
        {
            _parent = parent;
            _propertyName = propertyName;
        }

        #region Properties

        public int MinValue
        {
            get { return ScalarContinuousValueRange.MinValue; }
            set
            {
                // For a range 2..10, setting MinValue to 5 stores a new range 5..10.
                _parent.GetType().GetProperty(_propertyName).SetValue(_parent, new ScalarContinuousValueRange<int>(value, ScalarContinuousValueRange.MaxValue), null);
            }
        }

        public int MaxValue
        {
            get { return ScalarContinuousValueRange.MaxValue; }
            set
            {
                _parent.GetType().GetProperty(_propertyName).SetValue(_parent, new ScalarContinuousValueRange<int>(ScalarContinuousValueRange.MinValue, value), null);
            }
        }

        /// <summary>
        /// Fetched afresh on every access, so changes made directly on the parent are seen.
        /// </summary>
        private IScalarContinuousValueRange<int> ScalarContinuousValueRange
        {
            get
            {
                return (IScalarContinuousValueRange<int>)_parent.GetType().GetProperty(_propertyName).GetValue(_parent, null);
            }
        }

        #endregion
    }
}
