/*
 * Abstract dependency injection container. Callers resolve objects by type, optionally by name,
 * and can create child containers that keep a link to their Parent. Callers register types,
 * singletons, ready-made instances and factories. Further members plug in deferred method
 * injection, attribute-driven dependency names, named initialization mappings and call
 * interception.
 */
using System;
using System.Collections.Generic;
using Norlebex.Core.IoC.DeferredInjection;
using Norlebex.Core.IoC.Interception;
using Norlebex.Core.IoC.NamedInitialization;

namespace Norlebex.Core.IoC
{
    public interface IDependencyInjectionContainer : IDisposable
    {
        IDependencyInjectionContainer Parent { get; }

        IDependencyInjectionContainer CreateChildContainer();

        object Resolve(Type type);

        T Resolve<T>();

        object Resolve(Type type, string name);

        T Resolve<T>(string name);

        IEnumerable<T> ResolveAll<T>();

        bool IsRegistered<T>();

        /// <summary>
        /// In the Unity-based implementation, each ParameterDependency becomes one resolved
        /// constructor argument, matched by type and, when its InstanceName is set, by registration
        /// name.
        /// </summary>
        void RegisterSingleton<TFrom, TTo>(params ParameterDependency[] parameterDependencies) where TTo : TFrom;

        void RegisterSingleton<TTo>();

        void RegisterSingleton<TTo>(string name);

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>(string name) where TTo : TFrom;

        void RegisterSingleton<TTo>(Action<TTo> initializeAction);

        void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeAction) where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeAction) where TTo : TFrom;

        void RegisterSingleton<TTo>(Func<IDependencyInjectionContainer, TTo> factoryMethod);

        void RegisterSingleton<TTo>(string name, Func<IDependencyInjectionContainer, TTo> factoryMethod);

        void RegisterSingletonInstance<TTo>(TTo instance);

        void RegisterSingletonInstance(Type type, object instance);

        void RegisterSingletonInstance<TTo>(string name, TTo instance);

        /// <summary>
        /// Unlike RegisterSingletonInstance, the Unity-based implementation registers these
        /// instances with ExternallyControlledLifetimeManager instead of SingletonLifetimeManager.
        /// </summary>
        void RegisterExternallyControlledInstance<T>(T instance);

        void RegisterExternallyControlledInstance(Type type, object instance);

        void RegisterExternallyControlledInstance<T>(string name, T instance);

        void RegisterType<TFrom, TTo>() where TTo : TFrom;

        void RegisterType<TFrom, TTo>(string name) where TTo : TFrom;

        void RegisterDeferredMethodInjectionHandler(IDeferredMethodInjectionHandler injectionHandler);
        
        void RegisterDeferredInitializedAttribute<T>(Func<T, string> initializeMethodNameCallback) where T : Attribute;

        void RegisterNamedDependencyAttribute<T>(Func<T, string> dependencyNameCallback) where T : Attribute;

        void RegisterTypeBasedDependencyAttribute<T>(Func<T, Type, string> dependencyNameCallback) where T : Attribute;

        /// <summary>
        /// TTarget must both implement INamedInitialization and be assignable to TSource, so it can
        /// stand in wherever TSource is requested.
        /// </summary>
        void RegisterNamedInitializationMapping<TSource, TTarget>() where TSource : class where TTarget: INamedInitialization, TSource;

        void EnableTransparentProxyInterception<TTarget>() where TTarget : class;
        
        /// <summary>
        /// Takes a ready handler instance, whereas RegisterInterceptionHandler lets the container
        /// construct the handler type itself.
        /// </summary>
        void AddInterceptionHandler(IInterceptionHandler interceptionHandler);
        
        void RegisterInterceptionHandler<TInterceptionHandler>() where TInterceptionHandler: class, IInterceptionHandler;
    }
}
