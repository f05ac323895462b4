using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services.Internal;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Configurer Class.
    /// </summary>
    public static class Configurer
    {
        /// <summary>
        /// Transforms the given <paramref name="sourceNode"/> into the operating host node by setting the IModelProperty Values from the nodes.
        /// </summary>
        /// <param name="targetNode">The target host node.</param>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="selector">The custom selector used to select the properties.</param>
        /// <returns>The list of conflicts that ocurred during the transformation.</returns>
        /// <remarks>
        /// This somehow represents a backwards partial-find-and-replace on IModelNode configurations:
        /// Instead of trying to find all sub-configurations of the operating host that match the source node,
        /// find the sub-configurations of the source node that match the ones of the operating host and
        /// replace all common configurations of the operating host with the ones in the source node.
        /// So:
        /// - Both IModelNode have the same set of properties: Properties will be replaced to match the source node.
        /// - The parameter on the operating host is missing in the source node: Properties remains unchanged,
        ///   unless a default value has to be set.
        /// - The property on the source node is missing on the operating host: Properties can't be replaced,
        ///   unless the property on the source node has a default value. If so, the default value will be set on
        ///   the operating host.
        /// There may be additional conversions and actions being executed, for details read method
        /// documentation or go through the unittests for this project.
        /// </remarks>
        public static IConflictList ConfigureFrom(this IModelNode targetNode, IModelNode sourceNode, ICustomSelector selector)
        {
            // Both roots are required here, while null children further down are skipped quietly
            // by RunRecursive.
            ModelFrameworkGuard.ArgumentNotNull(targetNode, "targetNode");
            ModelFrameworkGuard.ArgumentNotNull(sourceNode, "sourceNode");

            // The source and target contexts share one selector, but only the target context
            // collects the conflicts that are returned.
            SourceContext sourceContext = new SourceContext(selector);
            TargetContext targetContext = new TargetContext(selector, ModelFrameworkTool.Configurer);

            // All conflicts from nested children end up in this one target context, so the list
            // returned covers the whole tree.
            RunRecursive(sourceNode, targetNode, sourceContext, targetContext);

            return targetContext.Conflicts;
        }

        /// <summary>
        /// Run recursive process.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="targetNode">The target node.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <param name="targetContext">The target context.</param>
        private static void RunRecursive(IModelNode sourceNode, IModelNode targetNode, SourceContext sourceContext,
            TargetContext targetContext)
        {
            // Children may be null/empty arrays or the child deletion is requested
            if (sourceNode == null || targetNode == null)
            {
                // A null child on either side ends the branch without reporting a conflict.
                return;
            }

            // Both scopes are disposed in reverse order even when an exception leaves the try
            // block, so nesting stays balanced for the parent node.
            using (sourceContext.NestedScope(sourceNode))
            using (targetContext.NestedScope())
            {
                // Preparation runs outside the try block, so a failure here is not passed to the
                // exceptional finalizer.
                ConfigurationHelper.PrepareNodeAccess(sourceNode, targetNode, sourceContext, targetContext);

                try
                {
                    // All properties of the source node
                    List<INamedProperty> sourceNamedProperties = new List<INamedProperty>(sourceNode.GetProperties(sourceContext.SourceCustomSelector));

                    // All properties of the target node
                    IList<SelectedPropertyInfo> targetParamInfos = targetNode.GetPropertyInfos(targetContext.TargetCustomSelector);

                    // A null list of target infos is treated like an empty one, and every source
                    // property is then reported as not supported.
                    for (int i = 0; targetParamInfos != null && i < targetParamInfos.Count; i++)
                    {
                        // Entries without property info are skipped, so they neither consume a
                        // source property nor produce a conflict.
                        if (targetParamInfos[i] == null || targetParamInfos[i].PropertyInfo == null)
                        {
                            continue;
                        }

                        // Matching by id is tried first, and only source properties that carry an
                        // id can match this way.
                        INamedProperty matchingSourceProperty =
                            sourceNamedProperties.FirstOrDefault(
                                    property => property.Id.HasValue && (property.Id == targetParamInfos[i].PropertyInfo.Id));

                        if (matchingSourceProperty == null)
                        {
                            // Matching by name is the fallback. For example, target "Speed" with
                            // id 7 matches source "Speed" without an id, but a source with id 8
                            // and name "Speed" would still match here if no id matched.
                            matchingSourceProperty =
                                sourceNamedProperties.FirstOrDefault(
                                    property => property.Name == targetParamInfos[i].PropertyInfo.Name);
                        }

                        if (matchingSourceProperty != null)
                        {
                            // Removing the match keeps one source property from filling two target
                            // properties, and leaves only the unmatched ones for the not-supported
                            // loop below.
                            sourceNamedProperties.Remove(matchingSourceProperty);
                        }

                        // A target property that is not selected still consumes its matching
                        // source property, so that source value gets neither applied nor reported.
                        if (matchingSourceProperty == null || !targetParamInfos[i].IsSelected)
                        {
                            // Report missing source properties as conflicts and set the default value
                            INamedProperty unselectedNamedProperty = ConfigurationHelper.GetNamedPropertyDefaultAndReportMissingInSourceConflict(
                                targetParamInfos[i], targetNode, targetContext);

                            // Every visited target property is written, so unmatched ones are
                            // reset to their default instead of keeping their previous value.
                            targetNode.SetProperty(unselectedNamedProperty);
                        }
                        else
                        {
                            targetNode.SetProperty(ConfigureParameter(matchingSourceProperty,
                                    targetParamInfos[i].PropertyInfo, targetNode, sourceContext, targetContext, false));
                        }
                    }

                    // Handle all properties of that don't exist on the receiver side by issuing a conflict
                    foreach (INamedProperty namedProperty in sourceNamedProperties)
                    {
                        if (namedProperty != null)
                        {
                            // Only source properties that no target property claimed reach this
                            // point.
                            targetContext.Conflicts.Add(ModelFrameworkTransformationConflict.NewNotSupportedInTargetConflict(namedProperty, targetNode));
                        }
                    }

                    // Finalization runs only after all properties are set, and it stays inside the
                    // try block so its failures also go to the exceptional handler.
                    ConfigurationHelper.FinalizeNodeAccess(sourceNode, targetNode, sourceContext, targetContext);
                }
                catch (Exception ex)
                {
                    // The helper decides whether the exception is absorbed. When it returns false,
                    // the original exception is rethrown with its stack intact.
                    if (!ConfigurationHelper.ExceptionalFinalizeNodeAccess(sourceNode, targetNode, sourceContext, targetContext, ex))
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Configures the parameter.
        /// </summary>
        /// <param name="sourceProperty">The source property.</param>
        /// <param name="targetPropertyInfo">The property info representing the target property.</param>
        /// <param name="targetNode">The target node.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <param name="targetContext">The target context.</param>
        /// <param name="isDeserialized">if set to <c>true</c> [is deserialized].</param>
        /// <returns>The configured parameter.</returns>
        internal static INamedProperty ConfigureParameter(INamedProperty sourceProperty,
            IPropertyInfo targetPropertyInfo, IModelNode targetNode,
            SourceContext sourceContext, TargetContext targetContext, bool isDeserialized)
        {
            IProperty resultProperty;

            // Setting value in back-propagation-mode requires strict value compatibility. Value is NOT strictly
            // compatible  if
            // - The target value holds a node, but the source value does not
            // - The target value holds a node, but the source value holds a node with an incompatible key
            // - The target value doesn't hold a node, but the source value holds a node
            // - Otherwise types and values must not be strictly incompatible
            if (ConfigurationHelper.IsParamOfMatchingType(sourceProperty.PropertyType, targetPropertyInfo))
            {
                // The branch is chosen from the target type, not the source type, since
                // IsParamOfMatchingType has already tied the two together.
                PropertyType propertyType = targetPropertyInfo.PropertyType;

                if (propertyType == PropertyType.Node)
                {
                    resultProperty = GetConfiguredChildParam(sourceProperty, targetPropertyInfo as IModelNodeInfo, targetNode, sourceContext, targetContext);
                }
                else if (propertyType.IsValueProperty())
                {
                    resultProperty = ConfigurationHelper.GetConfiguredValue(sourceProperty, targetPropertyInfo as IScalarValuePropertyInfo, targetNode, targetContext);
                }
                else if (propertyType == PropertyType.NodeArray)
                {
                    // A source value that is not an Array becomes null here, which
                    // GetConfiguredChildArray turns into a null array.
                    resultProperty = GetConfiguredChildArrayParam(sourceProperty.Value as Array, targetPropertyInfo as IModelNodeArrayInfo, targetNode, sourceContext, targetContext);
                }
                else if (propertyType.IsValueArrayProperty())
                {
                    resultProperty = ConfigurationHelper.GetConfiguredValueArray(sourceProperty, targetPropertyInfo as IArrayValuePropertyInfo, targetNode, targetContext, isDeserialized);
                }
                else
                {
                    // This is reached only for a type that matched but has no branch below.
                    throw new NotSupportedException("Unknown parameter type");
                }
            }
            else
            {
                // Type mismatch occurred
                targetContext.Conflicts.Add(ModelFrameworkTransformationConflict.NewTypeMismatchConflict(sourceProperty, targetNode, targetPropertyInfo));
                // On a type mismatch the target gets its default instead of keeping its current
                // value.
                resultProperty = ConfigurationHelper.GetPropertyDefault(targetPropertyInfo, targetNode, targetContext);
            }

            // The result always carries the target's name and id, so SetProperty addresses the
            // target property even when the match was made by name.
            return new NamedProperty
            {
                Name = targetPropertyInfo.Name,
                Id = targetPropertyInfo.Id,
                Value = resultProperty != null ? resultProperty.Value : null,
                PropertyType = resultProperty != null ? resultProperty.PropertyType : PropertyType.None
            };
        }

        /// <summary>
        /// Clones the given <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The value to clone.</param>
        /// <param name="type">The <see cref="PropertyType"/> of the <paramref name="value"/>.</param>
        /// <returns>The clone.</returns>
        /// <remarks>At this time only types defined in PropertyType can be handled. Complex object refecting nodes
        /// can't be cloned with this method.
        /// If <paramref name="value"/> is <see langword="null"/>, null will be returned regardless of
        /// <paramref name="type"/>.
        /// To create copies of complex objects with values the enumerators have to be cloned by invoking Clone() on
        /// that object.</remarks>
        public static object CloneProperty(object value, PropertyType type)
        {
            // A null value is handed on to the helpers, and the remarks above promise null back
            // for it.
            if (type.IsValueProperty())
            {
                return ConfigurationHelper.CloneScalarPropertyValue(value, type);
            }

            if (type.IsValueArrayProperty())
            {
                return ConfigurationHelper.CloneArrayPropertyValue(value, type);
            }

            // Node and node-array types end up here, because child nodes must be rebuilt through
            // CreateChild, not cloned.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Can't clone object of type {0}", type));
        }

        /// <summary>
        /// Gets the configured child parameter.
        /// </summary>
        /// <param name="sourceProperty">The source parameter.</param>
        /// <param name="targetChildInfo">The target child info.</param>
        /// <param name="targetHostNode">The target host node.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <param name="targetContext">The target context.</param>
        /// <returns>The configured child parameter.</returns>
        private static IProperty GetConfiguredChildParam(INamedProperty sourceProperty,
            IModelNodeInfo targetChildInfo, IModelNode targetHostNode,
            SourceContext sourceContext, TargetContext targetContext)
        {
            IModelNode childNode = null;

            IModelNode sourceChildNode = sourceProperty.Value as IModelNode;

            if (sourceChildNode != null)
            {
                // When the source child is null or not a node, this is skipped and the target
                // property is set to a null node.
                childNode = CreateConfiguredChild(sourceChildNode, targetChildInfo, targetHostNode,
                    sourceContext,
                    targetContext);
            }

            return new Property { PropertyType = PropertyType.Node, Value = childNode };
        }

        /// <summary>
        /// Gets the configured child array parameter. This method is for backwards compatibility.
        /// </summary>
        /// <param name="sourceChildNodes">The source parameter values.</param>
        /// <param name="targetChildrenInfo">The target children info.</param>
        /// <param name="targetHostNode">The target host node.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <param name="targetContext">The target context.</param>
        /// <returns>The configured child array parameter.</returns>
        private static IProperty GetConfiguredChildArrayParam(Array sourceChildNodes,
            IModelNodeArrayInfo targetChildrenInfo, IModelNode targetHostNode,
            SourceContext sourceContext, TargetContext targetContext)
        {
            return new Property
            {
                PropertyType = PropertyType.NodeArray,
                Value =
                    GetConfiguredChildArray(sourceChildNodes, targetChildrenInfo, targetHostNode, sourceContext,
                        targetContext)
            };
        }

        /// <summary>
        /// Gets the configured child array.
        /// </summary>
        /// <param name="sourceChildNodes">The source child values.</param>
        /// <param name="targetChildrenInfo">The target children info.</param>
        /// <param name="targetHostNode">The target host node.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <param name="targetContext">The target context.</param>
        /// <returns>The configured child array.</returns>
        private static IModelNode[] GetConfiguredChildArray(Array sourceChildNodes, IModelNodeArrayInfo targetChildrenInfo,
            IModelNode targetHostNode, SourceContext sourceContext,
            TargetContext targetContext)
        {
            if (sourceChildNodes == null)
            {
                return null;
            }

            // Every source slot yields exactly one target slot, possibly null, so indexes line up.
            // For example, 3 source items with the middle one null give 3 targets with a null in
            // the middle.
            List<IModelNode> targetChildNodes = new List<IModelNode>(sourceChildNodes.Length);

            for (int i = 0; i < sourceChildNodes.Length; i++)
            {
                IModelNode sourceChildNode = sourceChildNodes.GetValue(i) as IModelNode;
                IModelNode targetChildNode = null;

                if (sourceChildNode != null)
                {
                    KeyCompatibility keyCompatibility;
                    IKey sourceChildKey = sourceChildNode.Key;
                    // Each element is created under the array's own name and id, using the key of
                    // that source element.
                    targetChildNode = targetHostNode.CreateChild(targetChildrenInfo.Name, targetChildrenInfo.Id,
                        sourceChildKey, out keyCompatibility);

                    // Report incompatible child keys that could not have been created
                    if (keyCompatibility == KeyCompatibility.None)
                    {
                        if (targetChildNode != null)
                        {
                            // A child created despite an incompatible key breaks the CreateChild
                            // contract, so processing stops instead of keeping a half-valid node.
                            throw new ArgumentException("An incompatible key shall not create a child.");
                        }

                        // Unlike the single-child path, an incompatible element falls back to null
                        // rather than to a default.
                        targetContext.Conflicts.Add(ModelFrameworkTransformationConflict.NewNodeKeyIncompatibleConflict(
                                sourceChildKey, targetHostNode, targetChildrenInfo));
                    }

                    if (targetChildNode != null)
                    {
                        // A child that is created with a compatible key is filled before it is
                        // added, so the returned array holds fully configured nodes.
                        RunRecursive(sourceChildNode, targetChildNode, sourceContext, targetContext);
                    }
                }

                targetChildNodes.Add(targetChildNode);
            }

            return targetChildNodes.ToArray();
        }

        /// <summary>
        /// Creates the configured child.
        /// </summary>
        /// <param name="sourceChildNode">The source child node.</param>
        /// <param name="targetChildInfo">The target child info.</param>
        /// <param name="targetHostNode">The target host node.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <param name="targetContext">The target context.</param>
        /// <returns>The configured child.</returns>
        private static IModelNode CreateConfiguredChild(IModelNode sourceChildNode, IPropertyInfo targetChildInfo,
            IModelNode targetHostNode, SourceContext sourceContext, TargetContext targetContext)
        {
            KeyCompatibility keyCompatibility;

            // A null source child passes a null key to CreateChild. Callers here always pass a
            // non-null child.
            IKey sourceChildKey = sourceChildNode != null ? sourceChildNode.Key : null;
            IModelNode targetChildNode = targetHostNode.CreateChild(targetChildInfo.Name, targetChildInfo.Id,
                sourceChildKey, out keyCompatibility);

            // Create child node to maintain internal structure.
            // Report incompatible child keys that could not have been created
            if (keyCompatibility == KeyCompatibility.None)
            {
                if (targetChildNode != null)
                {
                    // A child created despite an incompatible key breaks the CreateChild contract,
                    // so processing stops instead of keeping a half-valid node.
                    throw new ArgumentException("An incompatible key shall not create a child.");
                }

                targetContext.Conflicts.Add(ModelFrameworkTransformationConflict.NewNodeKeyIncompatibleConflict(
                        sourceChildKey,
                        targetHostNode, targetChildInfo));

                // An incompatible key gives the default child of the target property, which may be
                // null, and that default is not configured from the source.
                return
                    (IModelNode) ConfigurationHelper.GetPropertyDefault(targetChildInfo, targetHostNode, targetContext).Value;
            }

            if (targetChildNode != null)
            {
                // A created child is configured recursively within its own nested scopes before it
                // is returned to the host.
                RunRecursive(sourceChildNode, targetChildNode, sourceContext, targetContext);
            }

            return targetChildNode;
        }
    }
}
