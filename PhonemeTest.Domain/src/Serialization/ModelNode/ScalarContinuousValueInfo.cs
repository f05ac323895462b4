using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.ValueRanges;
using Norlebex.PhonemeTest.Domain.Common;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// ValueInfo with continuous value ranges
    /// </summary>
    [ModelNode]
    public class ScalarContinuousValueInfo<TValue> : IModelNode, IScalarContinuousValueInfo<TValue>
        where TValue : struct, IComparable<TValue>
    {
        /// <summary>
        /// Property names and ids written here must match the ModelNodeProperty ids on Range (0)
        /// and Default (1).
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __rangePropertyName = @"Range";
    
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __defaultPropertyName = @"Default";

        /// <summary>
        /// Factory constructor for ModelSerializerService
        /// </summary>
        internal ScalarContinuousValueInfo()
        {
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get
            {
                // The node has no identity of its own, so every instance reports the empty key.
                return global::Norlebex.ModelFramework.Services.Key.Empty;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            // Property order and ids are the serialized form; renumbering breaks reading of stored
            // data.
            yield return new NamedProperty(__rangePropertyName, 0, PropertyType.Node, Range);
            // Default is nullable, so a missing default is written as null using the type mapped
            // for TValue.
            yield return new NamedProperty(__defaultPropertyName, 1, GenericParameterPropertyType, Default);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            // Properties are dispatched by id only; the name is used just in the error message.
            if (namedProperty.Id == null)
            {
                throw new ArgumentException(@"Property id is missing.", @"namedProperty");
            }

            switch (namedProperty.Id.Value)
            {
                case 0:
                    this.Range = ValueExtractor.GetNode<IScalarContinuousValueRange<TValue>>(namedProperty);
                    break;
                case 1:
                    // Reading as nullable lets a stored null default come back as no default.
                    this.Default = ValueExtractor.GetValue<TValue?>(namedProperty);
                    break;
                default:
                    throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }


        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            // Set before any throw because out parameters must be assigned on every normal return.
            keyCompatibility = KeyCompatibility.Full;
            if (propertyId == null)
            {
                throw new ArgumentException(@"Property id is missing.", @"propertyId");
            }

            switch (propertyId.Value)
            {
                case 0:
                    // Only the range is a child node; the default is a plain value and never
                    // reaches this method.
                    return this.CreateRange(key);
                default:
                    throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarContinuousValueInfo{TValue}"/> class.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="default">The default value.</param>
        public ScalarContinuousValueInfo(IScalarContinuousValueRange<TValue> range, TValue? @default)
        {
            Guard.ArgumentNotNull(range, "range");

            _range = range;
            _default = @default;
        }

        #region IScalarValueInfo

        /// <summary>
        /// Gets the value range.
        /// </summary>
        /// <returns>The range.</returns>
        public IScalarValueRange ValueRange
        {
            get
            {
                return _range;
            }
        }

        /// <summary>
        /// Gets the default value. Used if instances are intantiated as ValueInfo items.
        /// </summary>
        /// <returns>The default value.</returns>
        public object DefaultValue
        {
            get
            {
                // A null default is returned as null, otherwise as the boxed TValue.
                return _default;
            }
        }

        /// <summary>
        /// Gets a value indicating whether default value is strong default. Used if instances are intantiated as ValueInfo items.
        /// </summary>
        /// <returns>True if the item has to be instantiated in the client.</returns>
        public bool IsStrongDefault
        {
            get
            {
                return false;
            }
        }
        #endregion IScalarValueInfo

        #region IScalarValueInfo<T>

        private IScalarContinuousValueRange<TValue> _range;

        /// <summary>
        /// Gets the value range.
        /// </summary>
        [ModelNodeProperty(Id = 0)] // child
        public IScalarContinuousValueRange<TValue> Range
        {
            get
            {
                return _range;
            }
            private set
            {
                _range = value;
            }
        }

        private TValue? _default;

        /// <summary>
        /// Gets the default/initial value.
        /// </summary>
        [ModelNodeProperty(Id = 1)]
        public TValue? Default
        {
            get
            {
                return _default;
            }
            private set
            {
                _default = value;
            }
        }

        #endregion IScalarValueInfo<T>

        /// <summary>
        /// The key is ignored; the serializer fills the empty range afterwards through SetProperty.
        /// </summary>
        private ScalarContinuousValueRange<TValue> CreateRange(IKey key)
        {
            return new ScalarContinuousValueRange<TValue>();
        }

        private static PropertyType GenericParameterPropertyType { get; set; }

        /// <summary>
        /// Runs once per closed TValue type, so each instantiation maps its own TValue to a
        /// property type, throwing for a type it cannot map.
        /// </summary>
        static ScalarContinuousValueInfo()
        {
            GenericParameterPropertyType = PropertyTypeHelper.MapToPropertyTypeSupportedByScalarContinuousRange(typeof(TValue), true);
        }
    }

}
