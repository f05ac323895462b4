// Stand-in for the container of Microsoft.Practices.Unity 2.x (not served): registrations by type
// and name, instances, resolving through the staged strategy chain, child containers, extensions
// and disposal of owned lifetimes. Only the members Norlebex.Core.IoC calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;

namespace Microsoft.Practices.Unity
{
    public interface IUnityContainer : IDisposable
    {
        IEnumerable<ContainerRegistration> Registrations { get; }

        IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);

        IUnityContainer RegisterInstance(Type type, string name, object instance, LifetimeManager lifetimeManager);

        object Resolve(Type type, string name);

        /// <summary>
        /// Every named registration of the type (the default one is left out).
        /// </summary>
        IEnumerable<object> ResolveAll(Type type);

        IUnityContainer AddExtension(UnityContainerExtension extension);

        /// <summary>
        /// The first added extension that implements the type, or null.
        /// </summary>
        object Configure(Type configurationInterface);

        IUnityContainer CreateChildContainer();
    }

    /// <summary>
    /// A new container has no strategies: its extensions add them. A child container falls back to
    /// its parent's strategies, policies and registrations, and is disposed with it.
    /// </summary>
    public class UnityContainer : IUnityContainer
    {
        private readonly UnityContainer _parent;
        private readonly StagedStrategyChain _strategies;
        private readonly StagedStrategyChain _buildPlanStrategies;
        private readonly PolicyList _policies;
        private readonly ExtensionContext _context;
        private readonly List<UnityContainerExtension> _extensions = new List<UnityContainerExtension>();
        private readonly List<ContainerRegistration> _registrations = new List<ContainerRegistration>();
        private readonly List<IDisposable> _owned = new List<IDisposable>();

        /// <summary>
        /// A new container here gets no extensions, so resolving does nothing until extensions add
        /// strategies; Unity's own constructor adds its default behavior and strategies extensions
        /// by itself.
        /// </summary>
        public UnityContainer()
            : this(null)
        {
        }

        private UnityContainer(UnityContainer parent)
        {
            _parent = parent;
            _strategies = new StagedStrategyChain(parent?._strategies);
            _buildPlanStrategies = new StagedStrategyChain(parent?._buildPlanStrategies);
            _policies = new PolicyList(parent?._policies);
            _context = new ExtensionContext(this, _strategies, _buildPlanStrategies, _policies);
        }

        public IEnumerable<ContainerRegistration> Registrations
        {
            get
            {
                lock (_registrations)
                {
                    return _registrations.Concat(_parent?.Registrations ?? Enumerable.Empty<ContainerRegistration>()).ToList();
                }
            }
        }

        /// <summary>
        /// A mapping policy leads from the registered key to the target key, where lifetime and
        /// injection members are kept.
        /// </summary>
        public IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            var targetKey = new NamedTypeBuildKey(to, name);
            if (from != to)
            {
                _policies.Set(new BuildKeyMappingPolicy(targetKey), new NamedTypeBuildKey(from, name));
            }
            if (lifetimeManager != null)
            {
                SetLifetime(targetKey, lifetimeManager);
            }
            foreach (var injectionMember in injectionMembers)
            {
                injectionMember.AddPolicies(from, to, name, _policies);
            }
            AddRegistration(new ContainerRegistration(from, name, lifetimeManager));
            return this;
        }

        public IUnityContainer RegisterInstance(Type type, string name, object instance, LifetimeManager lifetimeManager)
        {
            var key = new NamedTypeBuildKey(type, name);
            // A null lifetime manager fails here with a NullReferenceException; Unity checks its
            // arguments first and throws ArgumentNullException.
            lifetimeManager.SetValue(instance);
            // The instance replaces an earlier type mapping of the same key.
            _policies.Set(new BuildKeyMappingPolicy(key), key);
            SetLifetime(key, lifetimeManager);
            AddRegistration(new ContainerRegistration(type, name, lifetimeManager));
            return this;
        }

        public object Resolve(Type type, string name)
        {
            try
            {
                return new BuilderContext(this, _strategies.MakeStrategyChain(), _policies, null, new NamedTypeBuildKey(type, name)).BuildUp();
            }
            catch (Exception exception)
            {
                throw new ResolutionFailedException(type, name, exception);
            }
        }

        public IEnumerable<object> ResolveAll(Type type) => RegisteredNames(this, type).Select(name => Resolve(type, name)).ToList();

        public IUnityContainer AddExtension(UnityContainerExtension extension)
        {
            _extensions.Add(extension);
            extension.InitializeExtension(_context);
            return this;
        }

        public object Configure(Type configurationInterface) => _extensions.FirstOrDefault(configurationInterface.IsInstanceOfType);

        /// <summary>
        /// Drops the extensions with the strategies, policies and registrations they made; build
        /// plan strategies stay.
        /// </summary>
        public void RemoveAllExtensions()
        {
            _extensions.Clear();
            _strategies.Clear();
            _policies.Clear();
            lock (_registrations)
            {
                _registrations.Clear();
            }
        }

        public IUnityContainer CreateChildContainer()
        {
            var child = new UnityContainer(this);
            lock (_owned)
            {
                _owned.Add(child);
            }
            return child;
        }

        /// <summary>
        /// Disposes child containers and the disposable lifetime managers (with their values), last
        /// registered first.
        /// </summary>
        public void Dispose()
        {
            if (_parent != null)
            {
                lock (_parent._owned)
                {
                    _parent._owned.Remove(this);
                }
            }
            IDisposable[] owned;
            lock (_owned)
            {
                owned = _owned.ToArray();
                _owned.Clear();
            }
            foreach (var disposable in owned.Reverse())
            {
                disposable.Dispose();
            }
        }

        internal static IEnumerable<string> RegisteredNames(IUnityContainer container, Type type)
        {
            return container.Registrations.Where(r => r.RegisteredType == type && r.Name != null).Select(r => r.Name).Distinct();
        }

        private void SetLifetime(NamedTypeBuildKey key, LifetimeManager lifetimeManager)
        {
            _policies.Set<ILifetimePolicy>(lifetimeManager, key);
            if (lifetimeManager is IDisposable disposable)
            {
                lock (_owned)
                {
                    _owned.Add(disposable);
                }
            }
        }

        private void AddRegistration(ContainerRegistration registration)
        {
            lock (_registrations)
            {
                _registrations.RemoveAll(r => r.RegisteredType == registration.RegisteredType && r.Name == registration.Name);
                _registrations.Add(registration);
            }
        }
    }

    public class ContainerRegistration
    {
        internal ContainerRegistration(Type registeredType, string name, LifetimeManager lifetimeManager)
        {
            RegisteredType = registeredType;
            Name = name;
            LifetimeManager = lifetimeManager;
        }

        public Type RegisteredType { get; }

        public string Name { get; }

        /// <summary>
        /// Null for a registration without lifetime (a new object on each resolve).
        /// </summary>
        public LifetimeManager LifetimeManager { get; }

        /// <summary>
        /// With no lifetime manager this stub gives null, while Unity reports the transient
        /// lifetime manager's type for such a registration.
        /// </summary>
        public Type LifetimeManagerType => LifetimeManager?.GetType();
    }

    public class ResolutionFailedException : Exception
    {
        public ResolutionFailedException(Type typeRequested, string nameRequested, Exception innerException)
            : base($"Resolution of the dependency failed, type = \"{typeRequested}\", name = \"{nameRequested ?? "(none)"}\": {innerException.Message}", innerException)
        {
        }
    }

    public interface IUnityContainerExtensionConfigurator
    {
    }

    public class ExtensionContext
    {
        internal ExtensionContext(IUnityContainer container, StagedStrategyChain strategies, StagedStrategyChain buildPlanStrategies, IPolicyList policies)
        {
            Container = container;
            Strategies = strategies;
            BuildPlanStrategies = buildPlanStrategies;
            Policies = policies;
        }

        public IUnityContainer Container { get; }

        public StagedStrategyChain Strategies { get; }

        /// <summary>
        /// The strategies a build plan runs (constructor, property and method injection).
        /// </summary>
        public StagedStrategyChain BuildPlanStrategies { get; }

        public IPolicyList Policies { get; }
    }

    public abstract class UnityContainerExtension : IUnityContainerExtensionConfigurator
    {
        protected ExtensionContext Context { get; private set; }

        public void InitializeExtension(ExtensionContext context)
        {
            Context = context;
            Initialize();
        }

        protected abstract void Initialize();
    }

    /// <summary>
    /// In this stand-in the container itself turns registrations into policies, so the default
    /// behavior extension and InjectedMembers add nothing; they keep their place in the setup.
    /// </summary>
    public class UnityDefaultBehaviorExtension : UnityContainerExtension
    {
        protected override void Initialize()
        {
        }
    }

    public class InjectedMembers : UnityContainerExtension
    {
        protected override void Initialize()
        {
        }
    }

    /// <summary>
    /// The generic and shorter forms of the container's members.
    /// </summary>
    public static class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name = null) where TTo : TFrom
            => container.RegisterType(typeof(TFrom), typeof(TTo), name, null);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
            => container.RegisterType(typeof(TFrom), typeof(TTo), null, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
            => container.RegisterType(typeof(TFrom), typeof(TTo), name, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType<T>(this IUnityContainer container, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
            => container.RegisterType(typeof(T), typeof(T), null, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType<T>(this IUnityContainer container, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
            => container.RegisterType(typeof(T), typeof(T), name, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType(this IUnityContainer container, Type from, Type to, LifetimeManager lifetimeManager)
            => container.RegisterType(from, to, null, lifetimeManager);

        public static IUnityContainer RegisterInstance<T>(this IUnityContainer container, T instance, LifetimeManager lifetimeManager)
            => container.RegisterInstance(typeof(T), null, instance, lifetimeManager);

        public static IUnityContainer RegisterInstance<T>(this IUnityContainer container, string name, T instance, LifetimeManager lifetimeManager)
            => container.RegisterInstance(typeof(T), name, instance, lifetimeManager);

        public static IUnityContainer RegisterInstance(this IUnityContainer container, Type type, object instance, LifetimeManager lifetimeManager)
            => container.RegisterInstance(type, null, instance, lifetimeManager);

        public static object Resolve(this IUnityContainer container, Type type) => container.Resolve(type, null);

        public static T Resolve<T>(this IUnityContainer container, string name = null) => (T)container.Resolve(typeof(T), name);

        public static IEnumerable<T> ResolveAll<T>(this IUnityContainer container) => container.ResolveAll(typeof(T)).Cast<T>();

        public static bool IsRegistered<T>(this IUnityContainer container) => container.IsRegistered(typeof(T), null);

        public static bool IsRegistered(this IUnityContainer container, Type type, string name)
            => container.Registrations.Any(r => r.RegisteredType == type && r.Name == name);

        public static T Configure<T>(this IUnityContainer container) where T : IUnityContainerExtensionConfigurator
            => (T)container.Configure(typeof(T));
    }
}
