using System;
using Norlebex.Core.IoC;
using IContainer = Norlebex.PhonemeTest.RemoteInterface.Infrastructure.IContainer;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.RemoteInterface
{
    /// <summary>
    /// An adapter for adapting the <i>Infrastructure</i> DI container to the requirements of the <i>RemoteInterface</i> subsystem.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is the implementation of the adapter pattern. It takes an instance of <see cref="IContainerManager" />
    /// and adapts the interface such that the expecations of <i>RemoteInterface</i> on a DI container are met.
    /// </para>
    /// <para>
    /// Because all adapters are located within the <i>Infrastructure</i> subsystem the design of <i>RemoteInterface</i> dependency
    /// injection container interface contains no refactoring dependency on the <i>Infrastructure</i> subsystem.
    /// </para>
    /// </remarks>
    public class ContainerAdapter : IContainer
    {
        #region cTor
        /// <summary>
        /// No null check is made here; a null manager surfaces at the first Resolve call.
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
            return _containerManager.Resolve<T>();
        }

        /// <inheritdoc/>
        public object Resolve(Type type)
        {
            // The non-generic overload lets RemoteInterface resolve types that are only known at
            // run time.
            return _containerManager.Resolve(type);
        }
        #endregion

        #region Instance fields

        private readonly IContainerManager _containerManager;
        #endregion
    }
}
