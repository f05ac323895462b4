using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Named Enum Property
    /// </summary>
    public class NamedEnumProperty : Internal.NamedProperty, INamedEnumProperty
    {
        /// <summary>
        /// Constructor copying NamedProperty fields
        /// </summary>
        /// <param name="propertyType">Property type</param>
        /// <param name="name">Name of Property</param>
        /// <param name="id">Id of property</param>
        /// <param name="value">Enum property value</param>
        /// <param name="enumTypeName">Name of enumeration type</param>
        /// <param name="enumValueName">The string that represents the enum value</param>
        public NamedEnumProperty(PropertyType propertyType,string name,int? id, object value, 
            string enumTypeName,string enumValueName) : base(propertyType, name, id, value)
        {
            // Both names are stored as given, with no check that the value name belongs to the
            // enumeration type.
            EnumTypeName = enumTypeName;
            // The string is kept alongside the numeric Value; nothing here keeps the two in step.
            EnumValueName = enumValueName;
        }

        #region Implementation of INamedEnumProperty
        /// <summary>
        /// The string that represents the enum value
        /// </summary>
        public string EnumValueName { get; private set; }

        /// <summary>
        /// Name of enumeration type
        /// </summary>
        public string EnumTypeName { get; private set; }
        #endregion
    }
}
