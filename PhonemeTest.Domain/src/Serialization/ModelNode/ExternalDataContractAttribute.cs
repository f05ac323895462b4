using System;
using Norlebex.ModelFramework.Infrastructure;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Abstract attribute for marking data contracts and data members to be externally serialized by the framework itself, regardless of any [DataContract]
    /// attributes.
    /// </summary>
    /// <remarks>
    /// It is usually not required to use abstract external data contract attributes, unless two ways of serialization are allowed in the same assembly. Just 
    /// lean about regular external data contract attributes. Abstract external data contract attributes are essentially alias classes used for selecting one form 
    /// of external serialization. <see cref="ISerializationConfiguration"/>.
    /// </remarks>
    /// <remarks>
    /// To create an <see cref="IModelNode"/> and also target it to an other type of external 
    /// serialization, derive from <see cref="ExternalDataContractAttribute"/>. In the <see cref="AttributeUsageAttribute"/> set 
    /// <see cref="AttributeUsageAttribute.Inherited"/> to false.
    /// </remarks>
    /// <remarks>
    /// Unless a derived external data contract attribute explicitly sets <see cref="AttributeUsageAttribute.AllowMultiple"/>, it is
    /// allowed to be used only on one data contract. That is, a specific external data contract type derived from this attribute is exclusively derived for
    /// that contract. In the latter case, do not use abstract data contract attributes for your serialization purposes. Instead just lean about regular 
    /// data contract attributes.
    /// </remarks>
    /// <example>
    /// This sample shows how to create *app data* and make them available for serialization by an externally provided
    /// serializer that reacts on an attribute called 'AppDataAttribute'. 
    /// 
    /// The ModelFramework is required to treat all the app data as a separate graph of <see cref="IModelNode"/>s and mark it for 'app data' serialization 
    /// only. Hence, 'ModelFrameworkExternalDataContractAttribute' is defined as the abstract base class for those contract- and data member attributes, 
    /// called 'AppDataContractAttribute', 'AppDataMemberAttribute' and 'AppDataKeyAttribute':
    /// <code>
    ///     using Norlebex.ModelFramework.Infrastructure;
    ///     using System;
    ///     
    ///    /// <summary>
    ///    /// All data contract attributes that are meant to be consumed by the ModelFramework should be derived from this attribute.
    ///    /// </summary>
    ///    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    ///    public abstract class ModelFrameworkExternalDataContractAttribute : ExternalDataContractAttribute
    ///    {
    ///    }
    ///    
    ///    /// <summary>
    ///    /// Attribute to mark classes to be serialized by ModelFramework.
    ///    /// </summary>
    ///    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    ///    public sealed class AppDataContractAttribute : ModelFrameworkExternalDataContractAttribute
    ///    {
    ///        public AppDataContractAttribute(byte fieldsetEnumerationId)
    ///        {
    ///            FieldsetEnumerationId = fieldsetEnumerationId;
    ///        }
    ///    
    ///        /// <summary>
    ///        /// Get the fieldset enumeration ID.
    ///        /// </summary>
    ///        public byte FieldsetEnumerationId { get; private set; }
    ///    }
    ///    
    ///    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    ///    public abstract class ModelFrameworkExternalDataMemberAttribute : Attribute
    ///    {
    ///        protected ModelFrameworkExternalDataMemberAttribute()
    ///        {
    ///        }
    ///    }
    ///    
    ///    /// <summary>
    ///    /// Attribute for marking properties in ModelFramework serialized contract.
    ///    /// </summary>
    ///    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    ///    public sealed class AppDataMemberAttribute : ModelFrameworkExternalDataMemberAttribute
    ///    {
    ///        public AppDataMemberAttribute(ushort fieldsetPropertyId)
    ///        {
    ///            FieldsetPropertyId = fieldsetPropertyId;
    ///        }
    ///    
    ///        /// <summary>
    ///        /// Get the fieldset property ID.
    ///        /// </summary>
    ///        public ushort FieldsetPropertyId { get; private set; }
    ///    }
    ///
    ///    /// <summary>
    ///    /// Attribute for marking properties in ModelFramework serialized contract.
    ///    /// Designates this member as a key member of the container type to which this property belongs.
    ///    /// Please refer to the ModelFramework documentation for details about key properties.
    ///    /// </summary>
    ///    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    ///    public sealed class AppDataKeyAttribute : ModelFrameworkExternalDataMemberAttribute
    ///    {
    ///        public AppDataKeyAttribute()
    ///        {
    ///        }
    ///    }
    /// </code>
    ///
    ///
    /// Use it like this:
    /// <code>
    /// [AppDataContract(15)]
    /// class CustomAppDataContract :  
    ///    IModelNode,
    ///    ICopyable,
    ///    IComparableInfo
    /// {
    ///    [AppDataMember(50)]
    ///    public int FirstArrivalTimeMs { get; set; }
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum, Inherited = false, AllowMultiple = false)]
    public class ExternalDataContractAttribute : Attribute
    {
    }
}
