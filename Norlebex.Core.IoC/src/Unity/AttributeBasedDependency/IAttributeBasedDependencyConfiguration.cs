/*
 * Unity extension configuration that accepts attribute-based dependency resolver policy providers,
 * either singly or several at once.
 */
using Microsoft.Practices.Unity;

namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
    public interface IAttributeBasedDependencyConfiguration : IUnityContainerExtensionConfigurator
    {
        void RegisterPolicyProvider(IAttributeBasedDependencyResolverPolicyProvider policyProvider);

        void RegisterPolicyProviders(params IAttributeBasedDependencyResolverPolicyProvider[] policyProviders);
    }
}
