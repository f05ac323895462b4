/*
 * Unity extension configuration for deferred method injection. It accepts an
 * IDeferredMethodInjectionHandler and one or several IDeferredInjectionMethodInfoProvider
 * instances that locate the method.
 */
using Microsoft.Practices.Unity;
using Norlebex.Core.IoC.DeferredInjection;

namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
    public interface IDeferredMethodInjectionConfiguration : IUnityContainerExtensionConfigurator
    {
        void RegisterDeferredMethodInjectionHandler(IDeferredMethodInjectionHandler injectionHandler);

        void RegisterMethodInfoProvider(IDeferredInjectionMethodInfoProvider methodInfoProvider);

        void RegisterMethodInfoProviders(params IDeferredInjectionMethodInfoProvider[] methodInfoProviders);
    }
}
