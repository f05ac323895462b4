using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.ValueRanges;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Scalar continuous value range with MinValue and MaxValue. Optionally the null value can
    /// also be included.
    /// </summary>
    [ModelNode]
    public class ScalarContinuousValueRange<TValue> : global::Norlebex.ModelFramework.ValueRanges.ScalarContinuousValueRange<TValue>, IModelNode
        where TValue : struct, IComparable<TValue>
    {
        /// <summary>
        /// Names and ids must match the ModelNodeProperty ids: IsNullInRange 0, MinValue 1,
        /// MaxValue 2.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __isNullInRangePropertyName = @"IsNullInRange";
    
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __minValuePropertyName = @"MinValue";
    
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __maxValuePropertyName = @"MaxValue";

        /// <summary>
        /// Factory constructor for ModelSerializerService
        /// </summary>
        internal ScalarContinuousValueRange()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarContinuousValueRange{TValue}" /> class.
        /// </summary>
        /// <param name="minVal">The minimum value.</param>
        /// <param name="maxVal">The maximum value.</param>
        public ScalarContinuousValueRange(TValue minVal, TValue maxVal)
            : base(minVal, maxVal)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarContinuousValueRange{TValue}" /> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public ScalarContinuousValueRange(IScalarContinuousValueRange<TValue> other)
        {
            // Copies only the three serialized values into a new node, so the copy can be
            // serialized even if other is not a node.
            this.IsNullInRange = other.IsNullInRange;
            this.MinValue = other.MinValue;
            this.MaxValue = other.MaxValue;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarContinuousValueRange{TValue}" /> class.
        /// </summary>
        /// <param name="minValue">The minimum value.</param>
        /// <param name="maxValue">The maximum value.</param>
        /// <param name="isNullInRange">true if null value is in range, else false.</param>
        public ScalarContinuousValueRange(TValue minValue, TValue maxValue, bool isNullInRange)
        {
            // Values are set through the overridden setters, so any checks in the base setters run
            // here too; Min is set before Max.
            this.IsNullInRange = isNullInRange;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
        }

        #region IScalarContinuousValueRange<TValue>

        /// <summary>
        /// Gets a value indicating whether the null value is in range.
        /// </summary>
        /// <value><c>true</c> if [is null in range]; otherwise, <c>false</c>.</value>
        [ModelNodeProperty(Id = 0)] // primitive: bool (not default)
        public override bool IsNullInRange
        {
            get
            {
                return base.IsNullInRange;
            }
            protected set
            {
                base.IsNullInRange = value;
            }
        }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        [ModelNodeProperty(Id = 1)] // primitive: TValue (not default)
        public override TValue MinValue
        {
            get
            {
                return base.MinValue;
            }
            protected set
            {
                base.MinValue = value;
            }
        }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        [ModelNodeProperty(Id = 2)] // primitive: TValue (not default)
        public override TValue MaxValue
        {
            get
            {
                return base.MaxValue;
            }
            protected set
            {
                base.MaxValue = value;
            }
        }

        #endregion IScalarContinuousValueRange<TValue>

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get
            {
                return global::Norlebex.ModelFramework.Services.Key.Empty;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            // Order and ids form the stored format; changing either breaks reading of data already
            // written.
            yield return new NamedProperty(__isNullInRangePropertyName, 0, PropertyType.Bool, IsNullInRange);
            yield return new NamedProperty(__minValuePropertyName, 1, GenericParameterPropertyType, MinValue);
            yield return new NamedProperty(__maxValuePropertyName, 2, GenericParameterPropertyType, MaxValue);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (namedProperty.Id == null)
            {
                throw new ArgumentException(@"Property id is missing.", @"namedProperty");
            }

            switch (namedProperty.Id.Value)
            {
                case 0:
                    this.IsNullInRange = ValueExtractor.GetValue<bool>(namedProperty);
                    break;
                case 1:
                    // Min and Max may be read in any order; no check here that MinValue does not
                    // exceed MaxValue.
                    this.MinValue = ValueExtractor.GetValue<TValue>(namedProperty);
                    break;
                case 2:
                    this.MaxValue = ValueExtractor.GetValue<TValue>(namedProperty);
                    break;
                default:
                    throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }


        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (propertyId == null)
            {
                throw new ArgumentException(@"Property id is missing.", @"propertyId");
            }

            // The range has no child nodes, so every id is rejected.
            switch (propertyId.Value)
            {
                default:
                    throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            // Returns null rather than an empty list; callers must allow for that.
            return null;
        }

        private static PropertyType GenericParameterPropertyType { get; set; }

        /// <summary>
        /// Runs once per closed TValue type; min and max use the mapping of TValue, which
        /// throws for a type it cannot map.
        /// </summary>
        static ScalarContinuousValueRange()
        {
            GenericParameterPropertyType = PropertyTypeHelper.MapToPropertyTypeSupportedByScalarContinuousRange(typeof(TValue), true);
        }

    }

}
