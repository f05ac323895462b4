/*
 * Adapts the Core.IoC container to the presentation layer's IDependencyInjectionContainer. Both
 * interfaces share a name, hence the fully qualified types. Registration and Resolve calls are
 * forwarded one-to-one. The child adapter adds Dispose and externally controlled instance
 * registration on the same wrapped container.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Internal
{
    using System;
    using Norlebex.Core.IoC;
    using Norlebex.Core.Presentation.Infrastructure;

    public class DependencyInjectionContainerAdapter : Norlebex.Core.Presentation.Infrastructure.IDependencyInjectionContainer
    {
        /// <summary>
        /// No null check is made; a null container passes construction and fails on the first
        /// forwarded call.
        /// </summary>
        private readonly Norlebex.Core.IoC.IDependencyInjectionContainer _container;

        public DependencyInjectionContainerAdapter(Norlebex.Core.IoC.IDependencyInjectionContainer container)
        {
            _container = container;
        }

        #region IDependencyInjectionContainer Members

        public void RegisterSingleton<TTo>()
        {
            _container.RegisterSingleton<TTo>();
        }

        public void RegisterSingletonInstance<TTo>(TTo instance)
        {
            _container.RegisterSingletonInstance(instance);
        }

        public void RegisterSingleton<TFrom, TTo>()
            where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>();
        }

        public void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeCallback)
            where TTo : TFrom
        {
            // The callback is handed to the container, which decides when it runs on the TTo
            // instance.
            _container.RegisterSingleton<TFrom, TTo>(initializeCallback);
        }

        public void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeCallback)
            where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>(name, initializeCallback);
        }

        public void RegisterType<TFrom, TTo>()
            where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>();
        }

        public T Resolve<T>()
        {
            // Resolves straight from the wrapped container, so anything registered through
            // ContainerRegistration on the same container is visible here.
            return _container.Resolve<T>();
        }

        public IChildDependencyInjectionContainer CreateChildContainer()
        {
            throw new NotImplementedException("CreateChildContainer not used so far...");
        }

        #endregion IDependencyInjectionContainer Members
    }

    /// <summary>
    /// Keeps its own reference because the base class field is private; both fields point at the
    /// same container.
    /// </summary>
    public sealed class ChildDependencyInjectionContainerAdapter : DependencyInjectionContainerAdapter, IChildDependencyInjectionContainer
    {
        private readonly Norlebex.Core.IoC.IDependencyInjectionContainer _container;

        public ChildDependencyInjectionContainerAdapter(Norlebex.Core.IoC.IDependencyInjectionContainer container)
            : base(container)
        {
            _container = container;
        }

        #region IChildDependencyInjectionContainer Members

        /// <summary>
        /// Disposing a child also disposes the container it wraps.
        /// </summary>
        public void Dispose()
        {
            _container.Dispose();
        }

        public void RegisterExternallyControlledInstance<T>(T instance)
        {
            // Forwarded unchanged; how the instance's lifetime is then handled is up to the
            // wrapped container.
            _container.RegisterExternallyControlledInstance(instance);
        }

        #endregion IChildDependencyInjectionContainer Members
    }
}
