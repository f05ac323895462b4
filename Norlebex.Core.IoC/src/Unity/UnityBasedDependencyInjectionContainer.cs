/*
 * Adapts a Unity IUnityContainer to IDependencyInjectionContainer. Each wrapper registers itself
 * in its Unity container, under both the interface and its concrete type, so factory lambdas can
 * receive the wrapper. A child wrapper holds a Unity child container and remembers its parent
 * wrapper. Resolve calls go through WrappedResolve, which turns Unity's ResolutionFailedException
 * into the unqualified ResolutionFailedException type. Plain registrations map onto Unity
 * registrations using SingletonLifetimeManager or ExternallyControlledLifetimeManager. Feature
 * registrations add the needed Unity extension on first use through GetOrCreateExtension and then
 * configure that one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;
using Norlebex.Core.IoC.DeferredInjection;
using Norlebex.Core.IoC.Interception;
using Norlebex.Core.IoC.NamedInitialization;
using Norlebex.Core.IoC.Unity.AttributeBasedDependency;
using Norlebex.Core.IoC.Unity.DeferredInjection;
using Norlebex.Core.IoC.Unity.Interception;
using Norlebex.Core.IoC.Unity.Lifetime;
using Norlebex.Core.IoC.Unity.NamedInitialization;

namespace Norlebex.Core.IoC.Unity
{
    internal sealed class UnityBasedDependencyInjectionContainer : IDependencyInjectionContainer
    {
        /// <summary>
        /// The Unity container that every call delegates to; Dispose disposes it.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Null for a wrapper built by the public constructor; only the private child constructor
        /// sets it.
        /// </summary>
        private readonly UnityBasedDependencyInjectionContainer _parentContainer;

        public UnityBasedDependencyInjectionContainer(IUnityContainer container)
        {
            _container = container.ArgumentNotNull("container");
            // ExternallyControlledLifetimeManager keeps Unity from owning this wrapper, so
            // disposing the Unity container does not call back into this wrapper's Dispose. The
            // registration is also what the InjectionFactory lambdas resolve to hand factories
            // this wrapper.
            _container.RegisterInstance<IDependencyInjectionContainer>(this, new ExternallyControlledLifetimeManager());
            // Also registered under the concrete type, so code can ask for
            // UnityBasedDependencyInjectionContainer directly.
            _container.RegisterInstance(this, new ExternallyControlledLifetimeManager());
        }

        /// <summary>
        /// Chains to the public constructor with a Unity child container, so the child wrapper
        /// registers itself in the child. That registration takes precedence over the parent's
        /// self-registration for resolves made through the child.
        /// </summary>
        private UnityBasedDependencyInjectionContainer(UnityBasedDependencyInjectionContainer parentContainer)
            : this(parentContainer._container.CreateChildContainer())
        {
            _parentContainer = parentContainer;
        }

        internal IUnityContainer WrappedContainer
        {
            get { return _container; }
        }

        public IDependencyInjectionContainer Parent
        {
            // Null for a root wrapper.
            get { return _parentContainer; }
        }

        public IDependencyInjectionContainer CreateChildContainer()
        {
            return new UnityBasedDependencyInjectionContainer(this);
        }

        public object Resolve(Type type)
        {
            return WrappedResolve(() => _container.Resolve(type));
        }

        public T Resolve<T>()
        {
            return WrappedResolve(() => _container.Resolve<T>());
        }

        public object Resolve(Type type, string name)
        {
            return WrappedResolve(() => _container.Resolve(type, name));
        }

        public T Resolve<T>(string name)
        {
            return WrappedResolve(() => _container.Resolve<T>(name));
        }

        /// <summary>
        /// ToList enumerates inside the try, so failures raised while enumerating are still
        /// translated. A deferred sequence would surface them after this method had returned,
        /// outside the catch.
        /// </summary>
        public IEnumerable<T> ResolveAll<T>()
        {
            try
            {
                return _container.ResolveAll<T>().ToList();
            }
            catch (Microsoft.Practices.Unity.ResolutionFailedException exception)
            {
                throw new ResolutionFailedException(exception);
            }
        }
        
        public bool IsRegistered<T>()
        {
            return _container.IsRegistered<T>();
        }

        /// <summary>
        /// Each ParameterDependency becomes one ResolvedParameter in an InjectionConstructor, which
        /// makes Unity pick the TTo constructor whose parameter types match in order. For example,
        /// the dependencies (ILog, null) and (IStore, "main") select a constructor (ILog, IStore);
        /// ILog is resolved by default and IStore by the name "main". An explicitly empty array
        /// selects the parameterless constructor.
        /// </summary>
        public void RegisterSingleton<TFrom, TTo>(params ParameterDependency[] parameterDependencies) where TTo : TFrom
        {
            parameterDependencies.ArgumentNotNull("parameterDependencies");
            var injectionMember = new InjectionConstructor(parameterDependencies.Select(ToResolvedParameter).ToArray());
            _container.RegisterType<TFrom, TTo>(new SingletonLifetimeManager(), injectionMember);
        }

        /// <summary>
        /// This overload and the next three forward to the UnityContainerExtensions helpers, which
        /// create a new SingletonLifetimeManager on every call.
        /// </summary>
        public void RegisterSingleton<TTo>()
        {
            _container.RegisterSingleton<TTo>();
        }

        public void RegisterSingleton<TTo>(string name)
        {
            _container.RegisterSingleton<TTo>(name);
        }

        public void RegisterSingleton<TFrom, TTo>()  where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>();
        }

        public void RegisterSingleton<TFrom, TTo>(string name) where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>(name);
        }

        /// <summary>
        /// The action is wrapped in SynchronousPostInitializeAction, whose DispatchPostAction the
        /// helper passes to an ExtendedSingletonLifetimeManager. TTo is used so the action receives
        /// the concrete type.
        /// </summary>
        public void RegisterSingleton<TTo>(Action<TTo> initializeAction)
        {
            _container.RegisterSingleton<TTo>(new SynchronousPostInitializeAction<TTo>(initializeAction));
        }

        public void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeAction) where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>(new SynchronousPostInitializeAction<TTo>(initializeAction));
        }

        public void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeAction) where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>(name, new SynchronousPostInitializeAction<TTo>(initializeAction));
        }

        public void RegisterSingleton<TTo>(Func<IDependencyInjectionContainer, TTo> factoryMethod)
        {
            // c is the Unity container doing the build. Resolving IDependencyInjectionContainer
            // from it returns the wrapper registered by the constructor, so the factory sees the
            // wrapper rather than raw Unity.
            _container.RegisterType<TTo>(new SingletonLifetimeManager(), new InjectionFactory(c => factoryMethod(c.Resolve<IDependencyInjectionContainer>())));
        }

        public void RegisterSingleton<TTo>(string name, Func<IDependencyInjectionContainer, TTo> factoryMethod)
        {
            _container.RegisterType<TTo>(name, new SingletonLifetimeManager(), new InjectionFactory(c => factoryMethod(c.Resolve<IDependencyInjectionContainer>())));
        }

        public void RegisterSingletonInstance<TTo>(TTo instance)
        {
            // The instance's type is inferred from TTo, and it is held by a
            // SingletonLifetimeManager.
            _container.RegisterInstance(instance, new SingletonLifetimeManager());
        }

        public void RegisterSingletonInstance(Type type, object instance)
        {
            _container.RegisterInstance(type, instance, new SingletonLifetimeManager());
        }

        public void RegisterSingletonInstance<TTo>(string name, TTo instance)
        {
            _container.RegisterInstance(name, instance, new SingletonLifetimeManager());
        }

        public void RegisterExternallyControlledInstance<T>(T instance)
        {
            // Unity's ExternallyControlledLifetimeManager keeps only a weak reference and never
            // disposes the instance. Callers must therefore keep it alive themselves.
            _container.RegisterInstance(instance, new ExternallyControlledLifetimeManager());
        }

        public void RegisterExternallyControlledInstance(Type type, object instance)
        {
            _container.RegisterInstance(type, instance, new ExternallyControlledLifetimeManager());
        }

        public void RegisterExternallyControlledInstance<T>(string name, T instance)
        {
            _container.RegisterInstance(name, instance, new ExternallyControlledLifetimeManager());
        }

        public void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            // No lifetime manager is passed, so Unity's transient default applies and each resolve
            // builds a new TTo.
            _container.RegisterType<TFrom, TTo>();
        }

        public void RegisterType<TFrom, TTo>(string name) where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>(name);
        }

        public void RegisterDeferredMethodInjectionHandler(IDeferredMethodInjectionHandler injectionHandler)
        {
            injectionHandler.ArgumentNotNull("injectionHandler");
            // The extension is added on the first call and reused afterwards. The handler and the
            // attribute providers from RegisterDeferredInitializedAttribute therefore configure
            // the same extension instance.
            var config = GetOrCreateExtension<IDeferredMethodInjectionConfiguration, DeferredMethodInjectionExtension>();
            config.RegisterDeferredMethodInjectionHandler(injectionHandler);
        }

        public void RegisterDeferredInitializedAttribute<T>(Func<T, string> initializeMethodNameCallback) where T : Attribute
        {
            var config = GetOrCreateExtension<IDeferredMethodInjectionConfiguration, DeferredMethodInjectionExtension>();
            // Each call adds another provider to the shared deferred-injection extension.
            config.RegisterMethodInfoProvider(new DeferredInjectionAttributeBasedInjectionMethodInfoProvider<T>(initializeMethodNameCallback));
        }

        public void RegisterNamedDependencyAttribute<T>(Func<T, string> dependencyNameCallback) where T : Attribute
        {
            // RegisterNamedDependencyAttribute and RegisterTypeBasedDependencyAttribute share one
            // AttributeBasedDependencyExtension, each adding a provider per call.
            var config = GetOrCreateExtension<IAttributeBasedDependencyConfiguration, AttributeBasedDependencyExtension>();
            config.RegisterPolicyProvider(new NamedDependencyAttributeBasedDependencyResolverPolicyProvider<T>(dependencyNameCallback));
        }

        public void RegisterTypeBasedDependencyAttribute<T>(Func<T, Type, string> dependencyNameCallback) where T : Attribute
        {
            var config = GetOrCreateExtension<IAttributeBasedDependencyConfiguration, AttributeBasedDependencyExtension>();
            config.RegisterPolicyProvider(new DeclaringTypeNameBasedDependencyResolverPolicyProvider<T>(dependencyNameCallback));
        }

        public void RegisterNamedInitializationMapping<TSource, TTarget>() where TSource : class where TTarget : INamedInitialization, TSource
        {
            var config = GetOrCreateExtension<INamedInitializationConfiguration, NamedInitializationExtension>();
            config.RegisterTypeMapping<TSource, TTarget>(null);
        }

        public void EnableTransparentProxyInterception<TTarget>() where TTarget : class
        {
            // The Interception extension is shared with AddInterceptionHandler and
            // RegisterInterceptionHandler.
            var interception = GetOrCreateExtension<Microsoft.Practices.Unity.InterceptionExtension.Interception, Microsoft.Practices.Unity.InterceptionExtension.Interception>();
            // Unity's TransparentProxyInterceptor can only proxy interfaces or MarshalByRefObject
            // types.
            interception.SetDefaultInterceptorFor<TTarget>(new TransparentProxyInterceptor());
        }

        public void AddInterceptionHandler(IInterceptionHandler interceptionHandler)
        {
            interceptionHandler.ArgumentNotNull("interceptionHandler");

            // The adapter serves as both call handler and matching rule. The handler's Matches
            // thus decides which methods its Invoke wraps.
            var interceptionHandlerAdapter = new InterceptionHandlerAdapter(interceptionHandler);
            var interception = GetOrCreateExtension<Microsoft.Practices.Unity.InterceptionExtension.Interception, Microsoft.Practices.Unity.InterceptionExtension.Interception>();

            // A fresh GUID name keeps every policy distinct, so passing the same handler twice
            // adds two policies rather than replacing one.
            var policyName = Guid.NewGuid().ToString();
            interception.AddPolicy(policyName)
                        .AddCallHandler(interceptionHandlerAdapter)
                        .AddMatchingRule(interceptionHandlerAdapter);
        }

        public void RegisterInterceptionHandler<TInterceptionHandler>() where TInterceptionHandler : class, IInterceptionHandler
        {
            var interception = GetOrCreateExtension<Microsoft.Practices.Unity.InterceptionExtension.Interception, Microsoft.Practices.Unity.InterceptionExtension.Interception>();

            // One GUID name ties together the four named registrations below and the policy that
            // looks them up by name. Unlike AddInterceptionHandler, the container constructs the
            // handler, so the handler can have its own dependencies.
            var name = Guid.NewGuid().ToString();
            _container.RegisterSingleton<IInterceptionHandler, TInterceptionHandler>(name);
            // The adapter is a named singleton whose constructor argument is the handler
            // registered under the same name.
            _container.RegisterType<InterceptionHandlerAdapter>(name, new SingletonLifetimeManager(), new InjectionConstructor(new ResolvedParameter(typeof(IInterceptionHandler), name)));
            // These two mappings resolve through the named adapter registration, so call handler
            // and matching rule are the same adapter instance.
            _container.RegisterType<ICallHandler, InterceptionHandlerAdapter>(name);
            _container.RegisterType<IMatchingRule, InterceptionHandlerAdapter>(name);

            interception.AddPolicy(name)
                        .AddCallHandler(name)
                        .AddMatchingRule(name);
        }

        public void Dispose()
        {
            // Only the Unity container this wrapper holds is disposed; the parent wrapper is not
            // touched here.
            _container.Dispose();
        }

        private TConfig GetOrCreateExtension<TConfig, TImplementation>()
            where TConfig : class, IUnityContainerExtensionConfigurator
            where TImplementation : UnityContainerExtension, TConfig, new()
        {
            // Configure returns null when no added extension implements TConfig. Only then is a
            // new TImplementation added, so repeated calls reuse one extension instance.
            var config = _container.Configure<TConfig>();
            if (config != null)
            {
                return config;
            }

            var newConfig = new TImplementation();

            _container.AddExtension(newConfig);
            return newConfig;
        }

        private T WrappedResolve<T>(Func<T> resolveCallback)
        {
            try
            {
                // Only Unity's ResolutionFailedException is translated, with the original passed
                // to the new exception. Any other exception propagates unchanged.
                return resolveCallback();
            }
            catch (Microsoft.Practices.Unity.ResolutionFailedException exception)
            {
                throw new ResolutionFailedException(exception);
            }
        }

        private object ToResolvedParameter(ParameterDependency parameterDependency)
        {
            // A null InstanceName resolves the parameter type's default registration; any other
            // value resolves the registration with that name.
            return parameterDependency.InstanceName == null ?
                 new ResolvedParameter(parameterDependency.ParameterType) as object :
                 new ResolvedParameter(parameterDependency.ParameterType, parameterDependency.InstanceName);
        }
    }
}
