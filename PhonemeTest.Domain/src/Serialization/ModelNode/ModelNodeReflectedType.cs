using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Implements the IModelNode interface by using the reflection API.
    /// </summary>
    public class ModelNodeReflectedType :
        IModelNode
    {
        /// <summary>
        /// Used internally to represent a non existing model node, e.g. a node that already exists 
        /// in the current version of the model but not in the reference version. If the model tree 
        /// difference is built, such non existing nodes are represented by instances of
        /// this class.
        /// </summary>
        private class DynamicModelNode :
            IModelNode
        {
            private readonly string _fullName;

            private readonly List<INamedProperty> _inconsistentProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="DynamicModelNode"/> class.
            /// </summary>
            /// <param name="fullName">The full name.</param>
            /// <param name="inconsistentProperties">The inconsistent properties.</param>
            public DynamicModelNode(string fullName,
                List<INamedProperty> inconsistentProperties)
            {
                Guard.ArgumentNotNull(fullName, "fullName");
                Guard.ArgumentNotNull(inconsistentProperties, "inconsistentProperties");

                _fullName = fullName;
                _inconsistentProperties = inconsistentProperties;
            }

            #region IModelNode Members

            /// <summary>
            /// Returns the properties of this instance.
            /// </summary>
            /// <param name="customSelector">A custom selector.</param>
            /// <returns>The properties enumeration.</returns>
            public IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
            {
                // The stored list is returned as is, and the selector is ignored. The node only
                // serves to report the differing properties from TreeDifference.
                return _inconsistentProperties;
            }

            /// <summary>
            /// Sets a certain property called <paramref name="namedProperty"/><c>.Name</c>.
            /// </summary>
            /// <param name="namedProperty">The property description.</param>
            public void SetProperty(INamedProperty namedProperty)
            {
                // The difference node is read-only. Only GetProperties and ToString are supported
                // on it.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Creates a child model node.
            /// </summary>
            /// <param name="paramName">The child's parameter name (useful for all properties, which are dependencies.)</param>
            /// <param name="paramId">The child's parameter id (useful for all properties, which are dependencies.)</param>
            /// <param name="key">The child's key (useful for e.g. list entries in order to select the correct source.)</param>
            /// <param name="keyCompatibility">Returns whether the given key is compatible with the new instance's one.</param>
            /// <returns>The new child node.</returns>
            public IModelNode CreateChild(
              string paramName,
              int? paramId,
              IKey key,
              out KeyCompatibility keyCompatibility)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns the properties of this instance.
            /// </summary>
            /// <param name="customSelector">A custom selector.</param>
            /// <returns>The properties enumeration.</returns>
            public IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
            {
                throw new NotSupportedException();
            }


            /// <summary>
            /// The instance's key description.
            /// </summary>
            public IKey Key
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            #endregion


            /// <summary>
            /// Returns a <see cref="System.String"/> that represents this instance.
            /// </summary>
            /// <returns>
            /// A <see cref="System.String"/> that represents this instance.
            /// </returns>
            public override string ToString()
            {
                return _fullName;
            }
        }

        #region private stuff

        /// <summary>
        /// Converts the first character of a name string into uppercase.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The corrected name.</returns>
        private static string ToPascalCase(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return String.Empty;
            }

            // Leading and trailing spaces and underscores are removed before the first letter is
            // capitalised. For example, "_volume" becomes "Volume", so a backing field and a
            // property of the same spelling map to the same name. An identifier made only of
            // underscores becomes empty after Trim, and Substring(0, 1) then throws
            // ArgumentOutOfRangeException.
            identifier = identifier.Trim(new[] { ' ', '_' });
            return identifier.Substring(0, 1).ToUpper(CultureInfo.InvariantCulture)
                + identifier.Substring(1, identifier.Length - 1);
        }

        #endregion

        #region class ModelEnumReflectedType

        /// <summary>
        /// Encapsulates <see cref="Enum"/>s.
        /// </summary>
        private class ModelEnumReflectedType :
            ModelNodeReflectedType
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ModelNodeReflectedType"/> class.
            /// </summary>
            /// <param name="type">The type.</param>
            public ModelEnumReflectedType(Type type)
                : base(type)
            {
                Guard.ArgumentNotNull(type, "type");

                // Accepts both T and Nullable<T> where T is an enum. The Type override below
                // unwraps Nullable so that the enum reflection calls always see the enum itself.
                var nullableType = Nullable.GetUnderlyingType(type);
                if (nullableType != null)
                {
                    if (!nullableType.IsEnum)
                    {
                        throw new ArgumentException("Enum as generic type parameter of Nullable type expected.");
                    }
                }
                else if (!type.IsEnum)
                {
                    throw new ArgumentException("Enum as type expected.");
                }
            }

            /// <summary>
            /// The underlying node type.
            /// </summary>
            public override Type Type
            {
                get
                {
                    var nullableType = Nullable.GetUnderlyingType(base.Type);
                    if (nullableType != null)
                    {
                        return nullableType;
                    }
                    else
                    {
                        return base.Type;
                    }
                }
            }

            /// <summary>
            /// The instance's properties specific to the underlying type.
            /// Iterate over all values in this enum, return each as an integer-backed 
            /// <see cref="INamedProperty"/> with property type 
            /// <see cref="PropertyType.EnumEntry"/>.
            /// </summary>
            public override IEnumerable<INamedProperty> LocalProperties
            {
                get
                {
                    // GetEnumNames and GetEnumValues are both ordered by the underlying value, so
                    // index i pairs a name with its own value. Convert.ToInt32 throws
                    // OverflowException for long or ulong backed enums whose values exceed the int
                    // range.
                    var names = Type.GetEnumNames();
                    var values = Type.GetEnumValues();

                    for (var i = 0; i < names.Length; i++)
                    {
                        // corresponding values are always stored in another Array
                        yield return new NamedProperty(names[i],
                            Convert.ToInt32(values.GetValue(i)),
                            PropertyType.Int,
                            Convert.ToInt32(values.GetValue(i)));
                    }
                }
            }
        }

        #endregion

        #region public API

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelNodeReflectedType"/> class.
        /// </summary>
        /// <param name="type">The encapsulated type.</param>
        public ModelNodeReflectedType(Type type)
        {
            Guard.ArgumentNotNull(type, "type");
            Type = type;
        }

        /// <summary>
        /// The underlying node type.
        /// </summary>
        public virtual Type Type { get; private set; }

        /// <summary>
        /// The instance's parent node or <c>null</c>.
        /// </summary>
        public ModelNodeReflectedType Parent { get; set; }


        /// <summary>
        /// The instance's properties specific to the underlying type.
        /// Returns all attributed public and private properties and members.
        /// </summary>
        public virtual IEnumerable<INamedProperty> LocalProperties
        {
            get
            {
                var members = Type.GetMembers(
                    BindingFlags.Instance
                    | BindingFlags.Public
                    | BindingFlags.NonPublic);

                // Only the inherit=true lookup decides which members are included, but the
                // attributes below are read with inherit=false. A member whose marker sits only on
                // a base declaration, such as an override, would then give an empty array, and
                // attributes[0] would throw IndexOutOfRangeException.
                IEnumerable<MemberInfo> attributedMembers =
                    from member in members
                    where member.GetCustomAttributes(
                        typeof(ModelNodePropertyAttribute), true).Any()
                    select member;

                foreach (var member in attributedMembers)
                {
                    var attributes = (ModelNodePropertyAttribute[])
                        member.GetCustomAttributes(typeof(ModelNodePropertyAttribute), false);

                    var propertyType = PropertyType.None;
                    // Only the first attribute on a member is used. Enum and class or struct hints
                    // set the kind and then fall through to the shared branch. None and
                    // DotNetBclType keep PropertyType.Unknown. Any other hint value throws.
                    switch (attributes[0].TypeHint)
                    {
                        case PropertyTypeHint.CustomEnum:
                            propertyType = PropertyType.Enum;
                            goto case PropertyTypeHint.None;

                        case PropertyTypeHint.CustomClass:
                        case PropertyTypeHint.CustomStruct:
                            propertyType = PropertyType.Node;
                            goto case PropertyTypeHint.None;

                        case PropertyTypeHint.None:
                        case PropertyTypeHint.DotNetBclType:
                            // Members that are neither fields nor properties, such as methods or
                            // events carrying the marker, get a null underlying type rather than
                            // being skipped.
                            Type underlyingType = null;
                            if (member is FieldInfo)
                            {
                                underlyingType = ((FieldInfo)member).FieldType;
                            }
                            else if (member is PropertyInfo)
                            {
                                underlyingType = ((PropertyInfo)member).PropertyType;
                            }

                            // The value slot carries the member's declared Type.
                            // GetLocalDependencies relies on this when it casts Value back to Type
                            // for enum properties.
                            yield return new NamedProperty(ToPascalCase(member.Name), attributes[0].Id, propertyType, underlyingType);

                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// The instance's properties inherited from ancestor nodes.
        /// </summary>
        public IEnumerable<INamedProperty> InheritedProperties
        {
            get
            {
                // This recurses through the Parent chain up to the root. A cycle in Parent would
                // never terminate.
                return Parent != null
                    ? Parent.Properties
                    : Enumerable.Empty<INamedProperty>();
            }
        }

        /// <summary>
        /// The instance's properties.
        /// </summary>
        public IEnumerable<INamedProperty> Properties { get { return InheritedProperties.Concat(LocalProperties); } }

        /// <summary>
        /// Returns the dependencies based on the instance's specific properties.
        /// </summary>
        /// <param name="propertyType">The propety type.</param>
        /// <returns>A property enumerator.</returns>
        public IEnumerable<ModelNodeReflectedType> GetLocalDependencies(PropertyType propertyType)
        {
            var properties = LocalProperties;

            // only for the specified type
            foreach (var property in properties.Where(p => p.PropertyType == propertyType))
            {
                // Enum is the only supported dependency kind. Because the switch is on the
                // argument rather than on each property, any other kind throws only once a
                // matching property is found. With no matching property, the sequence is simply
                // empty.
                switch (propertyType)
                {
                    case PropertyType.Enum:
                        // Value holds the member's declared Type, set in LocalProperties, and the
                        // constructor throws ArgumentException if that type is neither an enum nor
                        // a nullable enum.
                        yield return new ModelEnumReflectedType((Type)property.Value);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("propertyType", "Unsupported dependency type.");
                }
            }
        }

        /// <summary>
        /// Returns the dependencies based on the instance's inherited properties.
        /// </summary>
        /// <param name="propertyType">The propety type.</param>
        /// <returns>A property enumerator.</returns>
        public IEnumerable<ModelNodeReflectedType> GetInheritedDependencies(PropertyType propertyType)
        {
            return Parent != null
                ? Parent.GetDependencies(propertyType)
                : Enumerable.Empty<ModelNodeReflectedType>();
        }

        /// <summary>
        /// Returns the dependencies based both on the instance's inherited and specific properties.
        /// </summary>
        /// <param name="propertyType">The propety type.</param>
        /// <returns>A property enumerator.</returns>
        public IEnumerable<ModelNodeReflectedType> GetDependencies(PropertyType propertyType)
        {
            // Inherited dependencies come first, in the same order as Properties. Duplicates are
            // not removed when a base and a derived type use the same enum.
            return GetInheritedDependencies(propertyType).Concat(
                GetLocalDependencies(propertyType));
        }

        /// <summary>
        /// Calculates the difference list of model nodes that are new in the current tree
        /// to the reference one.
        /// <para/>
        /// This difference ignores new, changed, and missing properties in the model nodes.
        /// </summary>
        /// <param name="currentNodes">The current tree's nodes.</param>
        /// <param name="referenceNodes">The reference tree's nodes.</param>
        /// <returns>A list of difference model nodes.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "Guard rule violation.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Guard rule violation.")]
        public static IEnumerable<IModelNode> TreeDifference(
            ModelNodeReflectedType[] currentNodes,
            ModelNodeReflectedType[] referenceNodes)
        {
            // iterate over all nodes currently not part of the reference
            foreach (var currentNode in currentNodes)
            {
                // full names end with namespace or type names, since for
                // -> namespace A.B.C full name = root namespace + object name = A.B.object
                // an object is assigned to this C namespace with full name A.B.C.object
                // ! this does not error when the custom model namespace is completely wrong !
                var referenceNode =
                    referenceNodes.FirstOrDefault(n =>
                        n.Type.FullName.EndsWith(currentNode.Type.FullName)
                        || currentNode.Type.FullName.EndsWith(n.Type.FullName));

                // node not found, nothing to do with it
                if (referenceNode == null)
                {
                    // A type absent from the reference is reported whole, as itself, rather than
                    // as a DynamicModelNode.
                    yield return currentNode;

                    continue;
                }

                // find properties new to the current tree's node, and properties
                // that are different to the reference tree's node
                var newOrChangedProperties = new List<INamedProperty>();

                // Properties includes inherited ones, so a change in a base type is reported again
                // for every derived node that is compared. Names are compared case-sensitively
                // after the Pascal-case conversion.
                foreach (var currentProperty in currentNode.Properties)
                {
                    var referenceProperty = referenceNode.Properties.FirstOrDefault(
                        p => p.Name == currentProperty.Name);

                    // property not found, add to list
                    if (referenceProperty == null)
                    {
                        newOrChangedProperties.Add(currentProperty);

                        continue;
                    }

                    // Id not consistent, add to list
                    if (currentProperty.Id != referenceProperty.Id)
                    {
                        newOrChangedProperties.Add(currentProperty);
                    }
                }

                // there is a difference in the properties
                if (newOrChangedProperties.Any())
                {
                    // Only the differing properties are carried, under the current type's full
                    // name. Reference properties that are missing from the current node are never
                    // reported.
                    yield return new DynamicModelNode(currentNode.Type.FullName, newOrChangedProperties);
                }
            }
        }

        #endregion

        #region object overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Type.FullName;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object other)
        {
            // Equality and the hash code depend only on the wrapped Type. An enum node and its
            // nullable form compare equal because the enum subclass overrides Type to unwrap
            // Nullable, and Parent is ignored.
            var otherNode = other as ModelNodeReflectedType;
            if (otherNode == null)
            {
                return false;
            }

            return Type.Equals(otherNode.Type);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        #endregion

        #region IModelNode Members

        /// <summary>
        /// Returns the properties of this instance.
        /// </summary>
        /// <param name="customSelector">A custom selector.</param>
        /// <returns>The properties enumeration.</returns>
        public IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            // Without a selector only local properties are returned. With one, ancestor properties
            // come first so that conditions can refer to them.
            if (customSelector != null)
            {
                // introduce inherited properties, because their conditions may depend on properties
                // of this node or its ancestors (e.g. in a UI condition)
                foreach (var p in InheritedProperties)
                {
                    yield return p;
                }
            }

            foreach (var p in LocalProperties)
            {
                yield return p;
            }
        }

        /// <summary>
        /// Sets a certain property called <paramref name="namedProperty"/><c>.Name</c>.
        /// </summary>
        /// <param name="namedProperty">The property description.</param>
        public void SetProperty(INamedProperty namedProperty)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates a child model node.
        /// </summary>
        /// <param name="paramName">The child's parameter name (useful for all properties, which are dependencies.)</param>
        /// <param name="paramId">The child's parameter id (useful for all properties, which are dependencies.)</param>
        /// <param name="key">The child's key (useful for e.g. list entries in order to select the correct source.)</param>
        /// <param name="keyCompatibility">Returns whether the given key is compatible with the new instance's one.</param>
        /// <returns>The new child node.</returns>
        public IModelNode CreateChild(
          string paramName,
          int? paramId,
          IKey key,
          out KeyCompatibility keyCompatibility)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a limited set of the tree node's properties. 
        /// The result will be used in order to compare to another 
        /// tree's relative node.
        /// </summary>
        /// <param name="customSelector">A custom selector.</param>
        /// <returns>The properties enumeration.</returns>
        public IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A dummy implementation.
        /// Each <see cref="NodeImplementation"/> stores the domain model object's id (resp. 
        /// index) in this node. Since <see cref="ModelNodeReflectedType"/>s are 
        /// only used for comparison purposes, no model id is needed.
        /// </summary>
        public IKey Key
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
