using System;
using Norlebex.Core.IoC;
using Norlebex.PhonemeTest.Domain.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.Domain
{
    /// <summary>
    /// An adapter for adapting the <i>Infrastructure</i> DI container to the requirements of the <i>Domain</i> subsystem.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is the implementation of the adapter pattern. It takes an instance of <see cref="IContainerManager" />
    /// and adapts the interface such that the expecations of <i>Domain</i> on a DI container are met.
    /// </para>
    /// <para>
    /// Because all adapters are located within the <i>Infrastructure</i> subsystem the design of <i>Domain</i> dependency
    /// injection container interface contains no refactoring dependency on the <i>Infrastructure</i> subsystem.
    /// </para>
    /// </remarks>
    public class ContainerRegistration : IContainerRegistration
    {
        #region cTor
        public ContainerRegistration(IContainerRegistrationInternal containerRegistration)
        {
            _containerRegistration = containerRegistration;
        }
        #endregion

        #region IContainerRegistration

        /// <inheritdoc/>
        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _containerRegistration.RegisterSingleton<TFrom, TTo>();
        }

        /// <inheritdoc/>
        public void RegisterSingleton<TFrom, TTo>(Action<TTo, IContainer> initializeAction) where TTo : TFrom
        {
            // Initialization callbacks run against the underlying container, not the registration
            // wrapper, so they see every registration made so far.
            var adaptedContainer = _containerRegistration.UnderlyingContainer;
            // One adapter instance is created per registration and shared by every call of that
            // registration's callback.
            var container = new ContainerAdapter(adaptedContainer);
            adaptedContainer.RegisterSingleton<TFrom, TTo>(x =>
                {
                    // Runs when the container builds the singleton, which is the first time it is
                    // resolved, not when it is registered.
                    initializeAction(x, container);
                });
        }
        #endregion

        #region Instance fields

        private readonly IContainerRegistrationInternal _containerRegistration;
        #endregion

        #region class ContainerAdapter

        /// <summary>
        /// A private adapter over the raw container, separate from the public adapter that wraps
        /// the container manager; the callbacks need the raw container.
        /// </summary>
        private class ContainerAdapter : IContainer
        {
            #region cTor
            public ContainerAdapter(IDependencyInjectionContainer container)
            {
                _container = container;
            }
            #endregion

            #region IContainer

            /// <inheritdoc/>
            public T Resolve<T>()
            {
                return _container.Resolve<T>();
            }
            #endregion

            #region Instance fields

            private readonly IDependencyInjectionContainer _container;
            #endregion
        }
        #endregion
    }
}
