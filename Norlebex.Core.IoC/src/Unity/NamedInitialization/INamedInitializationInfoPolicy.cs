/*
 * Read-only ObjectBuilder policy whose only data is a name string.
 */
using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.NamedInitialization
{
    internal interface INamedInitializationInfoPolicy : IBuilderPolicy
    {
        string Name { get; }
    }
}
