namespace Norlebex.ModelFramework.Services.Internal
{
  using System;
  using System.Globalization;
  using Norlebex.ModelFramework.Collections;
  using Norlebex.ModelFramework.Helpers;
  using Norlebex.ModelFramework.ModelInfo;
  using Norlebex.ModelFramework.Services.Control;
  using Norlebex.ModelFramework.Services.Conflicts;

  /// <summary>
  /// Static helpers that move property values from a source model node to a target model node,
  /// supplying defaults, clamping to range, reporting conflicts and bracketing node access.
  /// </summary>
  public static class ConfigurationHelper
  {
    /// <summary>
    /// Returns the default of a scalar or array value property without creating any nodes, so no
    /// host node or context is needed. Node and node-array properties throw ArgumentException here.
    /// </summary>
    public static object GetPropertyDefaultValue(IPropertyInfo propertyInfo)
    {
      ModelFrameworkGuard.ArgumentNotNull(propertyInfo, "propertyInfo");

      PropertyType propertyInfoType = propertyInfo.PropertyType;
      if (propertyInfoType.IsValueProperty() ||
        propertyInfoType.IsValueArrayProperty())
      {
        // obtain the default value of the property
        // the result won't be stored in any host model node
        return ConfigurationHelper.GetPropertyDefault(propertyInfo, null, null).Value;
      }

      // default can not be determined for queried properties or node / node-array properties
      throw new ArgumentException(string.Format(
        CultureInfo.InvariantCulture,
        "Default can't be determined for properties of type {0}.",
        propertyInfoType));
    }

    /// <summary>
    /// Records a missing-in-source conflict only when the target property is selected, then returns
    /// its default either way. targetContext is dereferenced only on the selected path.
    /// </summary>
    public static INamedProperty GetNamedPropertyDefaultAndReportMissingInSourceConflict(SelectedPropertyInfo targetPropertyInfo, IModelNode targetHostNode, TargetContext targetContext)
    {
      ModelFrameworkGuard.ArgumentNotNull(targetPropertyInfo, "targetPropertyInfo");

      // add conflict if given target property is selected for configuration
      if (targetPropertyInfo.IsSelected)
      {
        targetContext.Conflicts.Add(
          ModelFrameworkTransformationConflict.NewMissingInSourceConflict(
            targetPropertyInfo.PropertyInfo.Name, targetPropertyInfo.PropertyInfo.Id, targetHostNode, targetPropertyInfo.PropertyInfo));
      }

      return GetNamedPropertyDefault(targetPropertyInfo.PropertyInfo, targetHostNode, targetContext);
    }

    /// <summary>
    /// Gets info about target node's parameter as NamedProperty when there's no corresponding source param. Obtain default value of the target parameter.
    /// Nodes based params are initializes with key default values recursively.
    /// </summary>
    /// <param name="targetPropertyInfo">Property info of the target property.</param>
    /// <param name="targetHostNode">Node containing the target property.</param>
    /// <param name="targetContext">Target context.</param>
    /// <returns>NamedProperty describing target properties' name, id and its default value.</returns>
    public static INamedProperty GetNamedPropertyDefault(IPropertyInfo targetPropertyInfo, IModelNode targetHostNode, TargetContext targetContext)
    {
      // The returned NamedProperty takes its name, id and type from the info and only the value
      // from the default, so the info stays the single source of identity.
      ModelFrameworkGuard.ArgumentNotNull(targetPropertyInfo, "targetPropertyInfo");

      // obtain the default value of the property
      var property = GetPropertyDefault(targetPropertyInfo, targetHostNode, targetContext);

      return new NamedProperty
      {
        Name = targetPropertyInfo.Name,
        Id = targetPropertyInfo.Id,
        Value = property.Value,
        PropertyType = targetPropertyInfo.PropertyType
      };
    }

    /// <summary>
    /// Gets info about target node's parameter as Property when there's no corresponding source param.
    /// Nodes based params are initializes with key default values recursively.
    /// </summary>
    /// <param name="targetPropertyInfo">Target property info of the target property.</param>
    /// <param name="targetHostNode">Node containing the target property.</param>
    /// <param name="targetContext">Target context.</param>
    /// <returns>Property describing target properties default value.</returns>
    public static IProperty GetPropertyDefault(IPropertyInfo targetPropertyInfo, IModelNode targetHostNode, TargetContext targetContext)
    {
      // Resolves the default for any of the four property kinds. Node and node-array kinds with no
      // default key(s) yield a Property with a null value instead of creating nodes.
      ModelFrameworkGuard.ArgumentNotNull(targetPropertyInfo, "targetPropertyInfo");

      // Non-node kinds have no key to check, so they count as having a default.
      bool isDefaultDefined = true;

      var targetInfoWithDefaultKey = targetPropertyInfo as IModelNodeInfo;
      if (targetInfoWithDefaultKey != null)
      {
        // Check if default key is defined.
        isDefaultDefined = targetInfoWithDefaultKey.DefaultKey != null;
      }
      else
      {
        var targetInfoWithDefaultKeys = targetPropertyInfo as IModelNodeArrayInfo;
        if (targetInfoWithDefaultKeys != null)
        {
          // Check if default key is defined.
          isDefaultDefined = targetInfoWithDefaultKeys.DefaultKeys != null;
        }
      }

      // Check if default value is defined. If its not, then don't proceed further.
      if (isDefaultDefined == true)
      {
        // Order of the type tests matters only if one info implements several interfaces; the
        // first match wins.
        var valueParamInfo = targetPropertyInfo as IScalarValuePropertyInfo;
        if (valueParamInfo != null)
        {
          return GetValuePropertyDefault(valueParamInfo);
        }

        var nodeParamInfo = targetPropertyInfo as IModelNodeInfo;
        if (nodeParamInfo != null)
        {
          return GetNodePropertyDefault(nodeParamInfo, targetHostNode, targetContext);
        }

        var valueArrayParamInfo = targetPropertyInfo as IArrayValuePropertyInfo;
        if (valueArrayParamInfo != null)
        {
          return GetValueArrayPropertyDefault(valueArrayParamInfo);
        }

        var nodeArrayParamInfo = targetPropertyInfo as IModelNodeArrayInfo;
        if (nodeArrayParamInfo != null)
        {
          return GetNodeArrayPropertyDefault(nodeArrayParamInfo, targetHostNode, targetContext);
        }

        // Reached when the info implements none of the four known interfaces. The null test is
        // redundant after the guard above.
        throw new NotSupportedException(
          string.Format(CultureInfo.InvariantCulture, "Unknown property type '{0}'",
                        targetPropertyInfo == null ? null : targetPropertyInfo.GetType().Name
          ));
      }
      else
      {
        // default value is not defined, so don't have a value set
        return new Property
        {
          PropertyType = targetPropertyInfo.PropertyType,
          Value = null
        };
      }
    }

    /// <summary>
    /// Indicates if a source param has compatible type with target param.
    /// </summary>
    /// <param name="sourcePropertyType">Type of the source property.</param>
    /// <param name="targetPropertyInfo">Corresponding target property info.</param>
    /// <returns>true if source and target are of compatible type; otherwise false.</returns>
    public static bool IsParamOfMatchingType(PropertyType sourcePropertyType, IPropertyInfo targetPropertyInfo)
    {
      // Compatibility is exact equality of PropertyType; no widening, so Int and Uint never match.
      ModelFrameworkGuard.ArgumentNotNull(targetPropertyInfo, "targetPropertyInfo");

      return sourcePropertyType == targetPropertyInfo.PropertyType;
    }

    /// <summary>
    /// Gets info about target node's parameter as NamedProperty when there is corresponding source param. Ensures value is within target range.
    /// Nodes based params are initializes with key default values recursively.
    /// </summary>
    /// <param name="sourceProperty">Source property.</param>
    /// <param name="targetParamInfo">Target param info.</param>
    /// <param name="targetHostNode">Node containing target property.</param>
    /// <param name="targetContext">Target context.</param>
    /// <returns>NamedProperty describing target properties' name, id and opt configured value.</returns>
    public static NamedProperty GetConfiguredValue(INamedProperty sourceProperty, IScalarValuePropertyInfo targetParamInfo, IModelNode targetHostNode, ITargetContext targetContext)
    {
      // The range is required because ForceToRange below validates against it.
      ModelFrameworkGuard.ArgumentNotNull(targetParamInfo, "targetParamInfo");
      ModelFrameworkGuard.ArgumentNotNull(targetParamInfo.ValueRange, "targetParamInfo.ValueRange");

      // check if param provider supports quantization
      bool isTargetParamQuantized = sourceProperty.PropertyType.IsQuantizedValue();

      // extract the value to be transformed
      object value = sourceProperty.Value;
      if (isTargetParamQuantized && value != null)
      {
        var quantizedValue = sourceProperty.Value as IQuantizedObject;
        if (quantizedValue != null)
        {
          value = quantizedValue.Data;
        }
      }

      // ForceToRange clamps value in place and returns true if it changed it. A clamp is always
      // reported: as a plain conflict when silent modification is allowed, otherwise as a fatal
      // one.
      if (targetParamInfo.ForceToRange(ref value))  // Force value inside the given range
      {
        if (targetParamInfo.SilentModificationAllowed)
        {
          targetContext.Conflicts.Add(
            ModelFrameworkTransformationConflict.NewValueOutOfRangeConflict(
              sourceProperty, targetHostNode, targetParamInfo));
        }
        else
        {
          targetContext.Conflicts.Add(
            ModelFrameworkTransformationConflict.NewFatalValueOutOfRangeConflict(
              sourceProperty, targetHostNode, targetParamInfo));
        }
      }

      // quantize value (actually changes representation)
      if (isTargetParamQuantized && value != null)
      {
        // Rewrapping happens after clamping so the quantized object holds the in-range value.
        value = QuantizationHelper.CreateQuantizedValue(targetParamInfo, value);
      }

      // create and return NamedProperty describing target properties' name, id and corresponding configured value
      return new NamedProperty(targetParamInfo.PropertyType, targetParamInfo.Name, targetParamInfo.Id, value);
    }

    /// <summary>
    /// Gets info about target node's parameter as NamedProperty when there is corresponding source param. Ensures values are within target range.
    /// Nodes based params are initializes with key default values recursively.
    /// </summary>
    /// <param name="sourceProperty">Source property.</param>
    /// <param name="targetParamInfo">Target param info.</param>
    /// <param name="targetHostNode">Node containing target property.</param>
    /// <param name="targetContext">Target context.</param>
    /// <param name="isDeserialized">Indicates if source array is deserialized.</param>
    /// <returns>NamedProperty describing target properties' name, id and opt configured value.</returns>
    public static NamedProperty GetConfiguredValueArray(INamedProperty sourceProperty, IArrayValuePropertyInfo targetParamInfo, IModelNode targetHostNode, ITargetContext targetContext,
      bool isDeserialized)
    {
      ModelFrameworkGuard.ArgumentNotNull(targetParamInfo, "targetParamInfo");
      // Same flow as GetConfiguredValue, plus a copy of the source array so the target never
      // shares the source's array instance.
      ModelFrameworkGuard.ArgumentNotNull(targetParamInfo.ValueArrayRange, "targetParamInfo.ValueArrayRange");

      // obtain the value(s) that should be transformed
      object value = sourceProperty.Value;

      // deep copy param value if needed
      if (!isDeserialized && value != null)
      {
        // Deserialized arrays are already private copies, so cloning is skipped only for them.
        value = ValueArrayCloneHelper.CloneValueArray(value, targetParamInfo.PropertyType);
      }

      // extract the quantized value
      bool isSourceParamQuantized = sourceProperty.PropertyType.IsQuantizedArray();
      if (isSourceParamQuantized && value != null)
      {
        // This reads the value obtained above, so for quantized arrays the data passed on is the
        // copy when one was taken.
        var quantizedValue = value as IQuantizedObject;
        if (quantizedValue != null)
        {
          value = quantizedValue.Data;
        }
      }

      if (targetParamInfo.ForceToRange(ref value))  // Force value inside the given range
      {
        if (targetParamInfo.SilentModificationAllowed)
        {
          targetContext.Conflicts.Add(
            ModelFrameworkTransformationConflict.NewValueOutOfRangeConflict(sourceProperty, targetHostNode, targetParamInfo));
        }
        else
        {
          targetContext.Conflicts.Add(
            ModelFrameworkTransformationConflict.NewFatalValueOutOfRangeConflict(sourceProperty, targetHostNode, targetParamInfo));
        }
      }

      // quantize value (actually changes representation)
      if (isSourceParamQuantized && value != null)
      {
        // Rewrap after clamping, as in the scalar case.
        value = QuantizationHelper.CreateQuantizedArray(targetParamInfo, value);
      }

      // create and return NamedProperty describing target properties' name, id and corresponding configured (deep copied and ForceToRange'd) value
      return new NamedProperty(targetParamInfo.PropertyType, targetParamInfo.Name, targetParamInfo.Id, value);
    }

    /// <summary>
    /// Scalar primitives, strings and enums are immutable or boxed copies, so they are returned as
    /// is; only QuantizedDouble needs Clone. Null gives null, and any other type throws.
    /// </summary>
    public static object CloneScalarPropertyValue(object value, PropertyType type)
    {
      if (value == null)
      {
        return null;
      }
      switch (type)
      {
        case PropertyType.Byte:
        case PropertyType.Bool:
        case PropertyType.Int:
        case PropertyType.Double:
        case PropertyType.Float:
        case PropertyType.String:
        case PropertyType.Ushort:
        case PropertyType.Enum:
        case PropertyType.ClrEnum:
        case PropertyType.Uint:
        case PropertyType.Short:
        case PropertyType.Sbyte:
          return value;
        case PropertyType.QuantizedDouble:
          return ((ICloneable)value).Clone();
        default:
          throw new NotSupportedException(string.Format(
            CultureInfo.InvariantCulture, 
            "Cloning of property of type {0} not supported",
            type));
      }
    }

    /// <summary>
    /// Plain arrays use Array.Clone, which is shallow: elements are copied, but reference elements
    /// are shared. Quantized arrays use their own Clone.
    /// </summary>
    public static object CloneArrayPropertyValue(object value, PropertyType type)
    {
      if (value == null)
      {
        return null;
      }
      switch (type)
      {
        case PropertyType.ByteArray:
        case PropertyType.BoolArray:
        case PropertyType.IntArray:
        case PropertyType.DoubleArray:
        case PropertyType.FloatArray:
        case PropertyType.StringArray:
        case PropertyType.UshortArray:
        case PropertyType.EnumArray:
        case PropertyType.ClrEnumArray:
        case PropertyType.UintArray:
        case PropertyType.ShortArray:
        case PropertyType.SbyteArray:
          return ((Array)value).Clone();
        case PropertyType.QuantizedDoubleArray:
          return ((QuantizedArray<double>)value).Clone();
        case PropertyType.QuantizedIntArray:
          return ((QuantizedArray<int>)value).Clone();
        default:
          throw new NotSupportedException("Cloning of array not yet supported for this type.");
      }
    }

    /// <summary>
    /// Prepares source (as an IConfigurationSource) and target (as an IConfigurationTarget) model node objects for returning the corresponding key and enumerating
    /// putProvider infos.
    /// </summary>
    /// <param name="sourceNode">Source param node.</param>
    /// <param name="targetNode">Target param node.</param>
    /// <param name="sourceContext">Source context.</param>
    /// <param name="targetContext">Target context.</param>
    public static void PrepareNodeAccess(IModelNode sourceNode, IModelNode targetNode, SourceContext sourceContext, TargetContext targetContext)
    {
      // Opens a node pair for transfer. It must be paired with FinalizeNodeAccess or
      // ExceptionalFinalizeNodeAccess.
      var configurationSource = sourceNode as IConfigurationSource;
      var configurationTarget = targetNode as IConfigurationTarget;
      var sourceCustomSelectorAware = sourceNode as ICustomSelectorAware;

      // The selector is translated before BeginRead and BeginWrite so both sides begin under the
      // translated selector. The target is given the source's already updated selector, not its
      // own translation.
      if (sourceCustomSelectorAware != null)
      {
        sourceContext.SetSourceCustomSelectorIfChanged(sourceCustomSelectorAware.TranslateCustomSelector(sourceContext.SourceCustomSelector));
        targetContext.SetTargetCustomSelectorIfChanged(sourceContext.SourceCustomSelector);
      }

      if (configurationSource != null)
      {
        configurationSource.BeginRead(sourceContext);
      }

      if (configurationTarget != null)
      {
        configurationTarget.BeginWrite(targetContext);
      }
    }

    /// <summary>
    /// Finalizes source (as an IConfigurationSource) and target (as an IConfigurationTarget) model node objects for the usage of corresponding key and enumerating
    /// putProvider infos.
    /// </summary>
    /// <param name="sourceNode">Source param node.</param>
    /// <param name="targetNode">Target param node.</param>
    /// <param name="sourceContext">Source context.</param>
    /// <param name="targetContext">Target context.</param>
    public static void FinalizeNodeAccess(IModelNode sourceNode, IModelNode targetNode, ISourceContext sourceContext, ITargetContext targetContext)
    {
      // EndRead always runs before EndWrite, mirroring the begin order.
      var configurationSource = sourceNode as IConfigurationSource;
      var configurationTarget = targetNode as IConfigurationTarget;

      if (configurationSource != null)
      {
        configurationSource.EndRead(sourceContext);
      }

      if (configurationTarget != null)
      {
        configurationTarget.EndWrite(targetContext);
      }
    }

    /// <summary>
    /// Finalizes source (as an IConfigurationSource) and target (as an IExceptionAwareConfigurationTarget) model node objects in an exceptional situation.
    /// </summary>
    /// <param name="sourceNode">Source param node.</param>
    /// <param name="targetNode">Target param node.</param>
    /// <param name="sourceContext">Source context.</param>
    /// <param name="targetContext">Target context.</param>
    /// <param name="ex">Exception that raised in the exceptional situation.</param>
    /// <returns>True if target node has handled the exceptional situation; otherwise false.</returns>
    public static bool ExceptionalFinalizeNodeAccess(IModelNode sourceNode, IModelNode targetNode, ISourceContext sourceContext, ITargetContext targetContext, Exception ex)
    {
      // The source read is always closed. The result tells the caller whether the target absorbed
      // the exception; false means it should be rethrown.
      var configurationSource = sourceNode as IConfigurationSource;
      var exceptionalConfigurationTarget = targetNode as IExceptionAwareConfigurationTarget;

      if (configurationSource != null)
      {
        configurationSource.EndRead(sourceContext);
      }

      if (exceptionalConfigurationTarget != null)
      {
        return exceptionalConfigurationTarget.ExceptionalEndWrite(targetContext, ex);
      }

      return false;
    }

    /// <summary>
    /// Create and set node's default prop vals recursively.
    /// </summary>
    /// <param name="nodeName">Name of the child node to create, NULL if node name is not defined (.ctor of Child creates the corresponding default object).</param>
    /// <param name="nodeId">Unique identifier of targetParamInfo to create, NULL if node id is not defined (.ctor of Child creates the corresponding default object).</param>
    /// <param name="defaultKey">Default key of the child node to initialize as (.ctor of Child uses this key for the newly creates child).</param>
    /// <param name="hostModelNode">The target node to create child of.</param>
    /// <param name="targetContext">The actual target context.</param>
    /// <returns>The created child node initialized with default values, or null of nothing has been created.</returns>
    private static IModelNode CreateNodeAndSetToDefault(string nodeName, int? nodeId, IKey defaultKey, IModelNode hostModelNode, TargetContext targetContext)
    {
      // Creates a child from the given key and fills every property with its default, recursing
      // through GetPropertyDefault for nested nodes.
      KeyCompatibility keyCompatibility;
      IModelNode createdModelNode = hostModelNode.CreateChild(nodeName, nodeId, defaultKey, out keyCompatibility);

      // None means the host cannot build a child for a key its own info declares, which is treated
      // as a broken model.
      if (keyCompatibility == KeyCompatibility.None)
      {
        throw new ArgumentException(
          "Target param node must be able to create child for items defined in its info.");
      }

      // if created child node is null, it means that we attempted to create a PH/0 child node (which is always null)
      if (createdModelNode != null)
      {
        // The nested scope keeps the selector change below from leaking to the caller's context.
        using (targetContext.NestedScope())
        {
          var targetCustomSelectorAware = createdModelNode as ICustomSelectorAware;
          if (targetCustomSelectorAware != null)
          {
            targetContext.SetTargetCustomSelectorIfChanged(targetCustomSelectorAware.TranslateCustomSelector(targetContext.TargetCustomSelector));
          }

          var configurationTarget = createdModelNode as IConfigurationTarget;
          if (configurationTarget != null)
          {
            configurationTarget.BeginWrite(targetContext);
          }

          // EndWrite runs only on success. On failure the target may swallow the exception through
          // ExceptionalEndWrite; otherwise it is rethrown and the node is not returned.
          try
          {
            // in ModelFramework, NodeParams are always initialized with the default values from the ProviderParamInfos, even during put (in contrary to get process)

            foreach (SelectedPropertyInfo targetPropertyInfo in
              createdModelNode.GetPropertyInfos(targetContext.TargetCustomSelector))
            {
              // This is recursive: a node-typed property here creates its own child nodes with the
              // created node as host.
              IProperty defaultProperty = GetPropertyDefault(targetPropertyInfo.PropertyInfo, createdModelNode, targetContext);
              createdModelNode.SetProperty(new NamedProperty
              {
                Name = targetPropertyInfo.PropertyInfo.Name,
                Id = targetPropertyInfo.PropertyInfo.Id,
                Value = defaultProperty.Value,
                PropertyType = targetPropertyInfo.PropertyInfo.PropertyType
              });
            }

            if (configurationTarget != null)
            {
              configurationTarget.EndWrite(targetContext);
            }
          }
          catch (Exception ex)
          {
            var exceptionalConfigurationTarget = configurationTarget as IExceptionAwareConfigurationTarget;

            if (exceptionalConfigurationTarget == null || !exceptionalConfigurationTarget.ExceptionalEndWrite(targetContext, ex))
            {
              // re-throw the exception if not handled
              throw;
            }
          }
        }
      }

      return createdModelNode;
    }

    /// <summary>
    /// Gets IProperty with default value of type ValueParamInfoBase for given valueProvider
    /// </summary>
    /// <param name="valuePropertyInfo">ValueParamInfoBase object</param>
    /// <returns>Default value of type IProperty</returns>
    private static IProperty GetValuePropertyDefault(IScalarValuePropertyInfo valuePropertyInfo)
    {
      ModelFrameworkGuard.ArgumentNotNull(valuePropertyInfo, "valueParamInfo");

      // Quantized defaults are wrapped fresh on every call, so callers get their own object.
      if (valuePropertyInfo.PropertyType.IsQuantized()) // if quantized
      {
        return new Property
         {
           PropertyType = valuePropertyInfo.PropertyType,
           Value = QuantizationHelper.CreateQuantizedValue(valuePropertyInfo, valuePropertyInfo.DefaultValue)
         };
      }

      return new Property
       {
         PropertyType = valuePropertyInfo.PropertyType,
         Value = valuePropertyInfo.DefaultValue
       };
    }

    /// <summary>
    /// Gets IProperty with default value of type ValueArrayParamInfoBase for given valueArrayProvider
    /// </summary>
    /// <param name="valueArrayPropertyInfo">ValueArrayParamInfoBase object</param>
    /// <returns>Default value of type INamedProviderParam</returns>
    private static IProperty GetValueArrayPropertyDefault(IArrayValuePropertyInfo valueArrayPropertyInfo)
    {
      ModelFrameworkGuard.ArgumentNotNull(valueArrayPropertyInfo, "valueArrayParamInfo");

      // We always clone provided array when returning it from infobase for non quantized types
      // We have always quantized the return value for non clone if provided in dll as default
      // or ValueArrayProvider have created default array on runtime.
      object arrayValue;

      if (valueArrayPropertyInfo.PropertyType.IsQuantized()) // Quantized type
      {
        // The quantized wrapper is created new here, so no extra clone is taken.
        arrayValue = QuantizationHelper.CreateQuantizedArray(valueArrayPropertyInfo, valueArrayPropertyInfo.DefaultArrayValues);
      }
      else
      {
        // NOTE: here we might had to deep clone it but the ValueArrayProvider uses shallow cloning for reasons.
        // Currently, its fully decided that we won't be doing deep cloning here

        arrayValue = ValueArrayCloneHelper.CloneValueArray(valueArrayPropertyInfo.DefaultArrayValues, valueArrayPropertyInfo.PropertyType);
      }

      return new Property { PropertyType = valueArrayPropertyInfo.PropertyType, Value = arrayValue };
    }

    /// <summary>
    /// Gets IProperty with default value of type PropertyType.Node for given host model node and its corresponding info. Creates target nodes and sets to defaults if embedded param infos point to nodes.
    /// </summary>
    /// <param name="modelNodeInfo">Node based param info.</param>
    /// <param name="hostModelNode">Target host node that contains PropertyInfo.</param>
    /// <param name="targetContext">Target context.</param>
    /// <returns>IProperty describing parameters default value, may represent a nested node creation.</returns>
    private static IProperty GetNodePropertyDefault(IModelNodeInfo modelNodeInfo, IModelNode hostModelNode, TargetContext targetContext)
    {
      ModelFrameworkGuard.ArgumentNotNull(modelNodeInfo, "modelNodeInfo");
      ModelFrameworkGuard.ArgumentNotNull(hostModelNode, "hostParamNode");

      IModelNode hostingNode = null;
      // With no default key nothing is created and the value stays null.
      if (modelNodeInfo.DefaultKey != null)
      {
        hostingNode = CreateNodeAndSetToDefault(modelNodeInfo.Name, modelNodeInfo.Id, modelNodeInfo.DefaultKey, hostModelNode, targetContext);
      }

      return new Property
      {
        PropertyType = PropertyType.Node,
        Value = hostingNode
      };
    }

    /// <summary>
    /// Gets IProperty with empty array of Child nodes of default key.
    /// </summary>
    /// <param name="info">Node array param info.</param>
    /// <param name="hostModelNode">Providers' parent node.</param>
    /// <param name="targetContext">Target context.</param>
    /// <returns>IProperty describing default array of provided node.</returns>
    private static IProperty GetNodeArrayPropertyDefault(IModelNodeArrayInfo info, IModelNode hostModelNode, TargetContext targetContext)
    {
      ModelFrameworkGuard.ArgumentNotNull(info, "info");
      ModelFrameworkGuard.ArgumentNotNull(hostModelNode, "hostParamNode");

      // note: target need not be implemented as configuration source/target in the transformation,
      // if node arrays are added in the target, because they have a min count that requires them to be filled.

      IModelNode[] hostingNodes = null;
      // Null DefaultKeys gives a null array, while an empty list gives an empty array. A null key
      // keeps its slot as a null entry, so indexes match DefaultKeys; for keys A, null, B the
      // result is [nodeA, null, nodeB].
      if (info.DefaultKeys != null)
      {
        // create array node based on node array info and host node and adjust the values while doing so
        var nodes = new System.Collections.Generic.List<IModelNode>();

        foreach (IKey key in info.DefaultKeys)
        {
          IModelNode newNode = null;
          if (key != null)
          {
            // If key is null then PH node is created. Node created for PH is null by definition.
            newNode = CreateNodeAndSetToDefault(info.Name, info.Id, key, hostModelNode, targetContext);
          }
          nodes.Add(newNode);
        }

        hostingNodes = nodes.ToArray();
      }

      return new Property
      {
        PropertyType = PropertyType.NodeArray,
        Value = hostingNodes
      };
    }

  }
}
