/*
 * Given a parameter and one attribute, a provider either yields a resolver policy or returns
 * false.
 */
using System;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
    public interface IAttributeBasedDependencyResolverPolicyProvider
    {
        bool TryGetResolverPolicy(ParameterInfo parameterInfo, Attribute attribute, out IDependencyResolverPolicy dependencyResolverPolicy);
    }
}
