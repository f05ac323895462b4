namespace Norlebex.ModelFramework.Services.Internal
{
  using System.Collections.Generic;
  using Norlebex.ModelFramework.Collections;
  using Norlebex.ModelFramework.ModelInfo;

  /// <summary>
  /// Info for a node-array property. PropertyType is fixed to NodeArray.
  /// </summary>
  public class NodeArrayParamInfo : IModelNodeArrayInfo
  {
    public string Name { get; set; }
    public int? Id { get; set; }

    public PropertyType PropertyType
    {
      get
      {
        return PropertyType.NodeArray;
      }
    }

    // Used during update(prepareParamFor**) and create(createProviderFor**) operations.
    public IReadOnlyList<IKey> DefaultKeys { get; set; }
  }

  /// <summary>
  /// Info for a single child node property. PropertyType is fixed to Node.
  /// </summary>
  public class NodeParamInfo : IModelNodeInfo
  {
    public string Name { get; set; }
    public int? Id { get; set; }

    public PropertyType PropertyType
    {
      get
      {
        return PropertyType.Node;
      }
    }

    // Used during update(prepareParamFor**) and create(createProviderFor**) operations.
    public IKey DefaultKey { get; set; }

    /// <summary>
    /// A bit opaque property which true for mandatory single nodes if there is no corresponding config provider found within source.
    /// Then the target model also instantiates an instance of the corresponding mandatory single node(s), which means that the model instance is expected to be destroyed afterwards by the Service Model Transformation Engine to deliver canonical results.
    /// Be careful when creating new target IConfigurationProvider, ModelFramework sometimes needs to be hinted about the newly created instances in terms of mandatory single nodes if they are part of the target's default configuration.
    /// This 'bad' solution evolves from the architectural decision of having single node params all mandatory and thus not nullable. Therefore, when a source provider does not exist for them, it can only be populated with the instance then.
    /// </summary>
    public bool IsMandatoryInstantiated { get; set; }
  }

  /// <summary>
  /// A plain mutable carrier of a value and its type with no validation, used for computed
  /// defaults.
  /// </summary>
  public class Property : IProperty
  {
    public object Value { get; set; }
    public PropertyType PropertyType { get; set; }
  }
}
