namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// Key of a model node: a model hint whose value and property type identify the node.
    /// </summary>
    public interface IKey : IModelHint
    {
    }
}
