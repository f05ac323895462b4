/*
 * Contract that builds an ObjectBuilder dependency resolver policy for a single reflected
 * parameter.
 */
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
    public interface IAttributeBasedDependencyResolverPolicyCreator
    {
        IDependencyResolverPolicy CreateResolver(ParameterInfo parameter);
    }
}
