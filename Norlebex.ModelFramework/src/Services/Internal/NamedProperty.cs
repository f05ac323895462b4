using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services.Internal
{
    /// <summary>
    /// Generic abstraction of a model property
    /// </summary>
    /// <remarks>This can be either a static property or a dynamic property</remarks>
    public class NamedProperty : INamedProperty, IProperty
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public NamedProperty()
        {
            
        }

        /// <summary>
        /// Nearly copy constructor
        /// </summary>
        /// <param name="src">Source of property informations</param>
        public NamedProperty(INamedProperty src)
        {
            // A null source leaves every property at its default: Name and Value null, Id null,
            // PropertyType at its default value.
            if (src != null)
            {
                Name = src.Name;
                Id = src.Id;
                PropertyType = src.PropertyType;
                // The value is assigned by reference, so a mutable value such as an array is
                // shared with the source rather than duplicated.
                Value = src.Value;
            }
        }

        /// <summary>
        /// Nearly copy constructor
        /// </summary>
        /// <param name="src">Source of property informations</param>
        /// <param name="value">the new property value</param>
        /// <remarks>This copies property value from parameter, not from src</remarks>
        public NamedProperty(INamedProperty src, object value)
        {
            // Only the metadata depends on src; the value below is set even when src is null.
            if (src != null)
            {
                Name = src.Name;
                Id = src.Id;
                PropertyType = src.PropertyType;
            }
            Value = value;
        }

        /// <summary>
        /// Create a named property from value and name
        /// </summary>
        /// <param name="src">Source of property informations that are not given 
        ///         in the rest of the parameters </param>
        /// <param name="name">Property name</param>
        /// <param name="id">Device return id. May be valid or null</param>
        /// <param name="value">the new property value</param>
        /// <remarks>This copies property value from parameter, not from src</remarks>
        public NamedProperty(INamedProperty src, string name, int? id, object value)
        {
            // Only the type comes from src; name, id and value always come from the parameters,
            // even when src is null.
            if (src!=null)
            {
                PropertyType = src.PropertyType;
            }
            
            Name = name;
            Id = id;
            Value = value;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyType">Property type</param>
        /// <param name="name">Property name</param>
        /// <param name="id">Device return id. May be valid, null or empty</param>
        /// <param name="value">the new property value</param>
        public NamedProperty(PropertyType propertyType, string name, int? id, object value)
        {
            PropertyType = propertyType;
            Name = name;
            Id = id;
            Value = value;
        }

        #region Implementation of INamedProperty
        /// <summary>
        /// These setters are public, so any holder can rename a property or change its type after
        /// construction.
        /// </summary>
        public string Name { get; set; }
        public int? Id { get; set; }
        public object Value { get; set; }
        public PropertyType PropertyType { get; set; }
        #endregion
    }
}
