using Norlebex.Core.IoC;
using IContainer = Norlebex.PhonemeTest.UserInterface.Infrastructure.IContainer;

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
    public class ContainerAdapter : IContainer
    {
        #region cTor
        /// <summary>
        /// No null check is made; a null manager only fails at the first Resolve.
        /// </summary>
        public ContainerAdapter(IContainerManager containerManager)
        {
            _containerManager = containerManager;
        }
        #endregion

        #region IContainer

        /// <inheritdoc/>
        public T Resolve<T>()
        {
            // Resolves from the shared application container, so the UserInterface subsystem can
            // reach types registered by other subsystems.
            return _containerManager.Resolve<T>();
        }
        #endregion

        #region Instance fields

        private readonly IContainerManager _containerManager;
        #endregion
    }
}
