/*
 * Configuration contract for a Unity container extension that registers type mappings whose target
 * types implement INamedInitialization.
 */
using Microsoft.Practices.Unity;
using Norlebex.Core.IoC.NamedInitialization;

namespace Norlebex.Core.IoC.Unity.NamedInitialization
{
    public interface INamedInitializationConfiguration : IUnityContainerExtensionConfigurator
    {
        /// <summary>
        /// TTarget must implement both INamedInitialization and TSource, so it can be used wherever
        /// TSource is requested.
        /// </summary>
        void RegisterTypeMapping<TSource, TTarget>(string targetName)
            where TSource : class
            where TTarget : INamedInitialization, TSource;
    }
}
