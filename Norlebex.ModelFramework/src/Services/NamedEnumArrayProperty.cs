using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Named enum array property
    /// </summary>
    public class NamedEnumArrayProperty : Internal.NamedProperty, INamedEnumArrayProperty
    {
        /// <summary>
        /// Constructor copying NamedProperty fields
        /// </summary>
        /// <param name="propertyType">Property type</param>
        /// <param name="name">Name of Property</param>
        /// <param name="id">Id of property</param>
        /// <param name="value">Enum array property value</param>
        /// <param name="enumTypeName">Name of enumeration type</param>
        /// <param name="enumValueNames">strings representing the enum values in the array</param>
        public NamedEnumArrayProperty(PropertyType propertyType, string name, int? id, 
            object value,string enumTypeName, string[] enumValueNames)
            : base(propertyType, name, id, value)
        {
            // Both enum names are stored as given; nothing here checks them against the type or
            // against each other.
            EnumTypeName = enumTypeName;
            // The array is kept by reference, so later changes to the caller's array show through
            // this property.
            EnumValueNames = enumValueNames;
        }

        #region Implementation of INamedEnumArrayProperty
        /// <summary>
        /// Strings representing the enum values in the array
        /// </summary>
        public string[] EnumValueNames { get; private set; }

        /// <summary>
        /// Name of enumeration type
        /// </summary>
        public string EnumTypeName { get; private set; }
        #endregion
    }
}
