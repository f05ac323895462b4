using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Attribute for ModelNode classes. ModelNode classes are used to derive IModelNode implementations from and define the contract part of an IModelNode implementation.
    /// </summary>
    /// <remarks>
    /// ModelNode Classes are an easy way to create root node types and derived node types of a class hierarchy. They serve to automatically define and maintain the property 
    /// interface on behalf of code generation, while also doing their duty as data contracts for the ModelFramework serialization contract, experiment records and app data.
    /// Please read the documentation of ModelNode classes and PropertyAttributes to learn more about their additional virtues. Use ModelNodes instead of Contracts 
    /// whenever applicable.
    /// </remarks>
    /// <example>
    /// This sample shows how implement a root contract:
    /// <code>
    ///     using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
    ///     using System;
    ///    
    ///    /// <summary>
    ///    /// A root contract. Contains one property with ID 1.
    ///    /// </summary>
    ///    [ModelNode(TypeDiscriminator = 7, IsDerivedClass = false)]
    ///    public abstract class SampleRootNode
    ///    {
    ///        [ModelNodeProperty(Id = 1)]
    ///        public float ADoubleValue { get; set; }
    ///    }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ModelNodeAttribute : ExternalDataContractAttribute
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ModelNodeAttribute()
        {
        }

        /// <summary>
        /// The type discriminator of the root node. When deriving classes from a root node, this property is not expected to contain a value.
        /// </summary>
        /// <remarks>
        /// Type discriminator values must be unique across the whole assembly
        /// </remarks>
        public object TypeDiscriminator { get; set; }

        /// <summary>
        /// Indicates if the ModelNode is a derived class rather than a root node. Do not set this flag manually, since it will 
        /// be automatically updated on behalf of code generation.
        /// </summary>
        public bool IsDerivedClass { get; set; }

        /// <summary>
        /// Get the list of all types annotated with the <see cref="ModelNodeAttribute"/> in the assembly where the attribute is defined.
        /// </summary>
        /// <returns>The types that are annotated with the <see cref="ModelNodeAttribute"/></returns>
        public static Type[] GetModelNodeTypes()
        {
            // Only the assembly that declares this attribute is scanned; model nodes in other
            // assemblies need the overload that takes an assembly.
            var assembly = typeof(ModelNodeAttribute).Assembly;
            return GetModelNodeTypes(assembly);
        }

        /// <summary>
        /// Get the list of all model node types in one assembly.
        /// </summary>
        /// <param name="assembly">
        /// The assembly to scan
        /// </param>
        /// <returns>An array of relevant types</returns>
        public static Type[] GetModelNodeTypes(Assembly assembly)
        {
            // Assembly.GetTypes throws ReflectionTypeLoadException if any type in the assembly
            // cannot be loaded.
            var types = assembly.GetTypes();
            // Inherited is false on the attribute and in this lookup, so each model node class
            // must carry the attribute itself.
            return types.Where(type => type.GetCustomAttributes(typeof(ModelNodeAttribute), false).Any()).ToArray();
        }

        /// <summary>
        /// Get hierarchical type nodes of the <see cref="ModelNodeAttribute"/> annotated types.
        /// </summary>
        /// <param name="leafNodesOnly">
        /// Whether to filter about one of the 'leaf nodes'. There are two kinds: terminal nodes ('TypeNode.Children.Count() == 0') and instantiable nodes
        /// ('!TypeNode.Type.IsAbstract').
        /// The latter version means filtering out abstract intermediate node types.
        /// To be clear: Setting this flag to false does not mean the complete tree.
        /// </param>
        /// <returns>The type nodes</returns>
        public static ModelNodeReflectedType[] GetModelNodeReflectedTypes(bool leafNodesOnly)
        {
            return GetModelNodeReflectedTypes(GetModelNodeTypes(), leafNodesOnly);
        }

        /// <summary>
        /// Get hierarchical type nodes of the specified types.
        /// </summary>
        /// <param name="types">
        /// Types to scan
        /// </param>
        /// <param name="instantiableNodesOnly">
        /// Whether to filter about one of the 'leaf nodes'. There are two kinds: terminal nodes ('TypeNode.Children.Count() == 0') and instantiable nodes
        /// ('!TypeNode.Type.IsAbstract').
        /// The latter version means filtering out abstract intermediate node types.
        /// To be clear: Setting this flag to false does not mean the complete tree.
        /// </param>
        /// <returns>The type nodes</returns>
        public static ModelNodeReflectedType[] GetModelNodeReflectedTypes(Type[] types, bool instantiableNodesOnly)
        {
            Guard.ArgumentNotNull(types, nameof(types));
            // A duplicate type makes the keyed collection throw ArgumentException on Add.
            var flatAllTypeNodes = types.Select(type => new ModelNodeReflectedType(type)).ToArray();
            var flatAllTypeNodesList = new TypeNodeKeyedCollection();
            flatAllTypeNodesList.AddRange(flatAllTypeNodes);
            var flatLeafTypeNodesList = new TypeNodeKeyedCollection();
            flatLeafTypeNodesList.AddRange(flatAllTypeNodes);

            // For all type nodes
            //   Get node of base type (default: null)
            //   if base type node exists in flat lists
            //       add back-reference to parent type node
            //       Also remove now known non-terminal nodes from flat list of terminal nodes
            //       (!) Attention: This means that of abstract mobile and abstract windows,
            //             only windows will remain in the list of terminal nodes, because the
            //             base type node list does not contain abstract nodes
            foreach (var typeNode in flatAllTypeNodesList)
            {
                var baseType = typeNode.Type.BaseType;
                // Only the direct base type is linked; a base type outside the scanned set leaves
                // Parent unset and the node acts as a root.
                if (baseType != typeof(object))
                {
                    if (flatAllTypeNodesList.Contains(baseType))
                    {
                        var baseTypeNode = flatAllTypeNodesList[baseType];
                        typeNode.Parent = baseTypeNode;

                        // Only abstract bases are removed from the leaf list, so a concrete type
                        // with concrete subclasses still counts as instantiable.
                        if (baseType.IsAbstract)
                        {
                            // Removing from the second collection while enumerating the first is
                            // allowed because they are separate collections.
                            flatLeafTypeNodesList.Remove(baseType);
                        }
                    }
                }
            }

            // For the whole scanned assembly return the full list or the terminal node list.
            if (!instantiableNodesOnly)
            {
                // If all nodes are requested then obviously leave the intermediate nodes in the list.
                return flatAllTypeNodesList.ToArray();
            }
            
            // Else return the terminal list, which got filtered of non-terminal nodes.
            return flatLeafTypeNodesList.ToArray();
        }

        /// <summary>
        /// Keyed by Type so a base type can be looked up through Contains and the indexer in
        /// constant time.
        /// </summary>
        private class TypeNodeKeyedCollection : KeyedCollection<Type, ModelNodeReflectedType>
        {
            protected override Type GetKeyForItem(ModelNodeReflectedType item)
            {
                return item.Type;
            }

            public void AddRange(System.Collections.Generic.IEnumerable<ModelNodeReflectedType> typeNodes)
            {
                foreach (var typeNode in typeNodes)
                {
                    Add(typeNode);
                }
            }
        }
    }
}
