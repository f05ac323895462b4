using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services.Control
{
    /// <summary>
    /// Model hint that selects the properties of a node.
    /// </summary>
    public interface ICustomSelector : IModelHint
    {
    }
}
