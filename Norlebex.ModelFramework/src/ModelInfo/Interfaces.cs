using System.Collections.Generic;
using Norlebex.ModelFramework.Collections;
using Norlebex.ModelFramework.Services.Control;
namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// A node in the model tree: identified by a key, it exposes its properties filtered by a
    /// selector and can create child nodes in its arrays.
    /// </summary>
    public interface IModelNode
    {
        /// <summary>
        /// Gets the model node key.
        /// </summary>
        IKey Key { get; }

        /// <summary>
        /// Gets all properties which are selected by the specified selector.
        /// </summary>
        /// <param name="customSelector">Provides entity specific property adaption</param>
        IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector);

        /// <summary>
        /// Sets a property within the model.
        /// </summary>
        /// <param name="namedProperty">The name of the property and the property itself.</param>
        void SetProperty(INamedProperty namedProperty);

        /// <summary>
        /// Creates a new child instance within the array
        /// </summary>
        /// <param name="paramName">The name of the parameter.</param>
        /// <param name="paramId">The id of the parameter.</param>
        /// <param name="key">The key to select the desired child node.</param>
        /// <param name="keyCompatibility">Scenario calculation was possible, but not sufficient, i.e. not exactly the same nodes exists.</param>
        IModelNode CreateChild(string paramName, int? paramId, IKey key, out KeyCompatibility keyCompatibility);

        /// <summary>
        /// Gets all selected property infos.
        /// </summary>
        /// <param name="customSelector">Provides entity specific property adaption</param>
        IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector);
    }

    /// <summary>
    /// Describes a node-array property; the default keys list the item keys an array of this type
    /// starts from.
    /// </summary>
    public interface IModelNodeArrayInfo : IPropertyInfo
    {
        /// <summary>
        /// All default keys of the specified array item type.
        /// </summary>
        IReadOnlyList<IKey> DefaultKeys { get; }
    }

    /// <summary>
    /// Describes a single child-node property together with the key its node gets by default.
    /// </summary>
    public interface IModelNodeInfo : IPropertyInfo
    {
        /// <summary>
        /// Default key of the specified model node.
        /// </summary>
        IKey DefaultKey { get; }
    }

    /// <remarks><para>Each property has a name and an Id. The name of a property has to be unique within a model node.
    /// The Id of a property has to be unique within a model node as well.</para>
    /// <para>If a node is defined <em>positional</em>, then the property name must only be defined by the app. In
    /// this case the property Id is redundant and may be <code>null</code>.</para>
    /// <para>If a node is defined <em>nominal</em>, then the property name must only be unique within the model. In 
    /// this case the property Id must be a value, which is unique within the specific node type, of course. 
    /// <see cref="IModelNode"/>(s) with the same name must have the same Id, OR one of the Ids must not be defined 
    /// (<code>null</code>). </para></remarks>
    public interface INamedProperty
    {
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the index of the parameter. This index is part of the physical key of the parameter.
        /// </summary>
        int? Id { get; }

        /// <summary>
        /// Tells consumers how to interpret Value; a mismatch with the stored value's runtime type
        /// would surface as a type conflict.
        /// </summary>
        PropertyType PropertyType { get; }

        object Value { get; }
    }

    /// <summary>
    /// Static description of a property: the name and optional Id identify it within a node, and
    /// the type fixes its value representation.
    /// </summary>
    public interface IPropertyInfo : IValueInfo
    {
        string Name { get; }

        int? Id { get; }

        PropertyType PropertyType { get; }
    }

    /// <summary>
    /// A value that carries its quantizer type next to the raw data, so readers know how the data
    /// maps to its physical value.
    /// </summary>
    public interface IQuantizedObject
    {
        QuantizerType QuantizerType { get; }

        /// <summary>
        /// Object value without quantizer.
        /// </summary>
        object Data { get; set; }
    }

    /// <summary>
    /// Value info for scalar properties, pairing the allowed range with a default value.
    /// </summary>
    public interface IScalarValueInfo : IValueInfo
    {
        /// <summary>
        /// The range that values of this property are checked against and forced into.
        /// </summary>
        IScalarValueRange ValueRange { get; }
        object DefaultValue { get; }

        /// <summary>
        /// If true default is dominating the range in terms of not differing ranges for different device families.
        /// </summary>
        bool IsStrongDefault { get; }
    }

    /// <summary>
    /// Untyped scalar range; the value is passed by ref so that an out-of-range value can be
    /// replaced by one inside the range.
    /// </summary>
    public interface IScalarValueRange : IValueRange
    {
        /// <summary>
        /// Forces a value to be within the range
        /// </summary>
        /// <returns>True if the value was changed.</returns>
        bool TryForceToRange(ref object value, out bool valueChanged);
    }

    /// <summary>
    /// Value property info; Quantizer names the quantization applied when the value is stored or
    /// transferred.
    /// </summary>
    public interface IValuePropertyInfo : IPropertyInfo
    {
        /// <summary>
        /// When true, a value may be changed, for example by forcing it into range, without this
        /// being reported.
        /// </summary>
        bool SilentModificationAllowed { get; }

        QuantizerType Quantizer { get; }
    }

    /// <summary>
    /// Designed to implement ordered value sets with minimum constraints. More complex sets (e.g. typical for enums) just doesn't fit.
    /// A simply approach that won't lead to residual cross borders.
    /// Expandable to complex sets in the future, e.g. a list of ranges.
    /// </summary>
    public interface IValueRange
    {
        /// <summary>
        /// Untyped check of whether a value lies within the range.
        /// </summary>
        bool Contains(object value);
        /// <summary>
        /// True when every value of the other range also lies within this one.
        /// </summary>
        bool ContainsRange(IValueRange otherRange);
        /// <summary>
        /// True when null counts as a valid value for this range.
        /// </summary>
        bool IsNullInRange { get; }
    }
}
