using Norlebex.Core.IoC;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Norlebex.PhonemeTest.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.UserInterface
{
    /// <summary>
    /// An adapter for adapting the <i>Infrastructure</i> DI container to the requirements of the
    /// <i>UserInterface</i> subsystem.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is the implementation of the adapter pattern. It takes an instance of <see cref="IContainerManager" />
    /// and adapts the interface such that the expecations of <i>UserInterface</i> on a DI container are
    /// met.
    /// </para>
    /// <para>
    /// Because all adapters are located within the <i>Infrastructure</i> subsystem the design of <i>UserInterface</i>
    /// dependency injection container interface contains no refactoring dependency on the <i>Infrastructure</i>
    /// subsystem.
    /// </para>
    /// </remarks>
    public class ContainerRegistration : IContainerRegistration
    {
        #region cTor
        /// <summary>
        /// A null argument is stored unchecked and only fails at the first registration call.
        /// </summary>
        public ContainerRegistration(IContainerRegistrationInternal containerRegistration)
        {
            _containerRegistration = containerRegistration;
        }
        #endregion

        #region IContainerRegistration

        /// <inheritdoc/>
        public void RegisterSingleton<TFrom>()
        {
            // Registers the type as its own implementation.
            _containerRegistration.RegisterSingleton<TFrom>();
        }

        /// <inheritdoc/>
        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _containerRegistration.RegisterSingleton<TFrom, TTo>();
        }

        /// <inheritdoc/>
        public void RegisterSingletonInstance<TFrom>(TFrom instance)
        {
            // Hands over an already built object, so the container does not create it.
            _containerRegistration.RegisterSingletonInstance<TFrom>(instance);
        }

        /// <inheritdoc/>
        public void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            // Unlike RegisterSingleton, each resolve of a type registered this way can yield a new
            // instance.
            _containerRegistration.RegisterType<TFrom, TTo>();
        }
        #endregion

        #region Instance fields

        private readonly IContainerRegistrationInternal _containerRegistration;
        #endregion
    }
}
