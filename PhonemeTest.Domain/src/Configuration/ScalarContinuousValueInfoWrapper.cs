/*
 * Exposes one int-valued range-and-default property of another object as three separately settable
 * ints, reaching that property by name through reflection. Each setter reads the current value,
 * builds a new ScalarContinuousValueInfo<int> with just one part replaced, and assigns the whole
 * object back to the parent.
 */
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Configuration {
    public class ScalarContinuousValueInfoWrapper<T> : IScalarContinuousValueInfoWrapper {
        private readonly string _propertyName;
        /// <summary>
        /// The parent's runtime type, not T, is used to look up the property.
        /// </summary>
        private readonly T _parent;

        public ScalarContinuousValueInfoWrapper(T parent, string propertyName) {
            _parent = parent;
            _propertyName = propertyName;
        }

        public int DefaultValue {
            get { return (int)ScalarContinuousValueInfo.DefaultValue; }
            set {
                _parent.GetType().GetProperty(_propertyName)
                    .SetValue(_parent, new ScalarContinuousValueInfo<int>(
                        new ScalarContinuousValueRange<int>(ScalarContinuousValueInfo.Range.MinValue, ScalarContinuousValueInfo.Range.MaxValue),
                        value));
            }
        }
        public int MinValue {
            get { return ScalarContinuousValueInfo.Range.MinValue; }
            set {
                // The current maximum and default are kept; with range 0..100 and default 50,
                // setting 10 stores range 10..100, default 50.
                _parent.GetType().GetProperty(_propertyName)
                    .SetValue(_parent, new ScalarContinuousValueInfo<int>(
                        new ScalarContinuousValueRange<int>(value, ScalarContinuousValueInfo.Range.MaxValue),
                        (int)ScalarContinuousValueInfo.DefaultValue));
            }
        }
        public int MaxValue {
            get { return ScalarContinuousValueInfo.Range.MaxValue; }
            set {
                _parent.GetType().GetProperty(_propertyName)
                    .SetValue(_parent, new ScalarContinuousValueInfo<int>(
                        new ScalarContinuousValueRange<int>(ScalarContinuousValueInfo.Range.MinValue, value),
                        (int)ScalarContinuousValueInfo.DefaultValue));
            }
        }

        /// <summary>
        /// Nothing is cached, so every getter and setter sees the parent's current value, including
        /// changes made elsewhere.
        /// </summary>
        private IScalarContinuousValueInfo<int> ScalarContinuousValueInfo {
            get { return (IScalarContinuousValueInfo<int>)_parent.GetType().GetProperty(_propertyName).GetValue(_parent); }
        }
    }
}
