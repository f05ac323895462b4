namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// Common base of the property and value infos.
    /// </summary>
    public interface IValueInfo
    {
    }

    /// <summary>
    /// Info of a scalar value property.
    /// </summary>
    public interface IScalarValuePropertyInfo : IValuePropertyInfo, IScalarValueInfo
    {
    }

    /// <summary>
    /// Info of an array value property.
    /// </summary>
    public interface IArrayValuePropertyInfo : IValuePropertyInfo, IArrayValueInfo
    {
    }

    /// <summary>
    /// Marks a model node whose properties always stand in the same order, so the binary
    /// serializer writes it densely.
    /// </summary>
    public interface IFixedStructureModelNode : IModelNode
    {
    }
}
