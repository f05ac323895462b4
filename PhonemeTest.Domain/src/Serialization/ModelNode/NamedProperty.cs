using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Implements the <see cref="INamedProperty"/> interface.
    /// </summary>
    public class NamedProperty : INamedProperty
    {
        /// <summary>
        /// Creates a new instance of <see cref="NamedProperty"/> class. 
        /// </summary>
        /// <param name="name">The name of the property</param>
        /// <param name="type">The type of the property</param>
        /// <param name="value">The value of the property</param>
        public NamedProperty(string name, PropertyType type, object value) :
            this(name, null, type, value)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="NamedProperty"/> class. 
        /// </summary>
        /// <param name="name">The name of the property</param>
        /// <param name="id">The ID of the property</param>
        /// <param name="type">The type of the property</param>
        /// <param name="value">The value of the property</param>
        public NamedProperty(string name, int? id, PropertyType type, object value)
        {
            // Values are stored without validation; a type that does not match the value is not
            // detected here.
            Name = name;
            Id = id;
            PropertyType = type;
            Value = value;
        }

        /// <summary>
        /// Creates a new instance of <see cref="NamedProperty"/> class. 
        /// </summary>
        /// <param name="info">The property</param>
        /// <param name="value">The value to assign to new instance</param>
        public NamedProperty(ModelFramework.ModelInfo.IPropertyInfo info, object value)
        {
            // Id comes from the property info, unlike the name-only constructor, which leaves it
            // null.
            Name = info.Name;
            Id = info.Id;
            PropertyType = info.PropertyType;
            Value = value;
        }

        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public int? Id { get; private set; }

        /// <inheritdoc />
        public PropertyType PropertyType { get; private set; }

        /// <inheritdoc />
        public object Value { get; private set; }
    }
}
