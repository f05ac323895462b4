using Norlebex.Core.IoC;
using IContainer = Norlebex.PhonemeTest.Domain.Infrastructure.IContainer;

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
    public class ContainerAdapter : IContainer
    {
        #region cTor
        /// <summary>
        /// The manager is stored without a null check, so a null argument only fails on the first
        /// Resolve.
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
            // Resolves from the whole application container, so Domain code can reach types
            // registered by any subsystem.
            return _containerManager.Resolve<T>();
        }
        #endregion

        #region Instance fields

        private readonly IContainerManager _containerManager;
        #endregion
    }
}
