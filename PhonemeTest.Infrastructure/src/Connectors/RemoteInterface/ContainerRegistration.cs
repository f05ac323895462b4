using Norlebex.Core.IoC;
using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;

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
    public class ContainerRegistration : IContainerRegistration
    {
        #region cTor
        /// <summary>
        /// Only parameterless singleton registration is forwarded, so RemoteInterface configurators
        /// cannot register instances or transient types.
        /// </summary>
        public ContainerRegistration(IContainerRegistrationInternal containerRegistration)
        {
            _containerRegistration = containerRegistration;
        }
        #endregion

        #region IContainerRegistration

        /// <inheritdoc/>
        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            // TTo must derive from TFrom, so a mismatched registration fails to compile instead of
            // failing at resolve time.
            _containerRegistration.RegisterSingleton<TFrom, TTo>();
        }
        #endregion

        #region Instance fields

        private readonly IContainerRegistrationInternal _containerRegistration;
        #endregion
    }
}
