using System;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Attribute for ModelNode class property mapping. Use it to assign a unique ID to a property of a model node.
    /// </summary>
    /// <remarks>
    /// Property IDs must be uushorts and unique only on the same class inheritance tree.
    /// .csp- files with the contract surface can be browsed for maintaining an ID pool.
    /// Run service endpoint generators to create a list of published IDs.
    /// </remarks>
    /// <example>
    /// This sample shows how to decorate a property with a <see cref="ModelNodePropertyAttribute"/> 
    /// making it a part of the contract.
    /// <code>
    /// [ModelNodeProperty(Id = 46)]
    /// public int TimeSinceMidnightMs { get; set; }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class ModelNodePropertyAttribute : Attribute
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ModelNodePropertyAttribute()
        {
            // None is the default so a property without a hint is serialized as an ordinary
            // property.
            TypeHint = PropertyTypeHint.None;
        }

        /// <summary>
        /// Gets or sets the ID of the property that is used for serialization.
        /// </summary>
        public ushort Id { get; set; }
        
        /// <summary>
        /// Gets or sets the PropertyTypeHint indicating that the decorated property is a special kind of a property.
        /// </summary>
        public PropertyTypeHint TypeHint { get; set; }
    }
}
