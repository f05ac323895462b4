/*
 * Gives registration-only access to a dependency injection container. Each call is passed through
 * unchanged. UnderlyingContainer exposes the wrapped instance for anything beyond registration.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Internal
{
    using Norlebex.Core;
    using Norlebex.Core.IoC;

    /// <summary>
    /// Wraps a IDependencyInjectionContainer for type registration
    /// </summary>
    internal sealed class ContainerRegistration : IContainerRegistrationInternal
    {
        private readonly IDependencyInjectionContainer _container;

        public ContainerRegistration(IDependencyInjectionContainer container)
        {
            // A null container is rejected here, so no forwarding method ever meets a null field.
            _container = Guard.ArgumentNotNull(container, "container");
        }

        #region Implementation of IContainerRegistrationInternal

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>();
        }

        /// <summary>
        /// The name is passed through unchanged, letting several TTo registrations for the same
        /// TFrom coexist by name.
        /// </summary>
        public void RegisterSingleton<TFrom,TTo>(string name) where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>(name);
        }

        public void RegisterSingleton<TTo>()
        {
            _container.RegisterSingleton<TTo>();
        }

        /// <summary>
        /// The instance is registered under its static type TTo, not under its runtime type.
        /// </summary>
        public void RegisterSingletonInstance<TTo>(TTo instance)
        {
            _container.RegisterSingletonInstance(instance);
        }

        public void RegisterSingletonInstance<TTo>(string name, TTo instance)
        {
            _container.RegisterSingletonInstance(name, instance);
        }

        public void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>();
        }

        public void RegisterType<TFrom, TTo>(string name) where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>(name);
        }
        #endregion

        /// <summary>
        /// Exposes the same instance that registrations go to, giving callers the container's full
        /// surface.
        /// </summary>
        public IDependencyInjectionContainer UnderlyingContainer
        {
            get { return _container; }
        }
    }
}
