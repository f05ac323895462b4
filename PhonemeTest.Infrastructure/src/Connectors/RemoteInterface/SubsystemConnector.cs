/*
 * Registers the RemoteInterface container adapter and environment, then passes the RemoteInterface
 * configurator a ContainerRegistration that allows only plain singleton mappings from one type to
 * another.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.Infrastructure.Connectors;
using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.RemoteInterface
{
    /// <summary>
    /// Connects the <i>RemoteInterface</i> subsystem to the <i>Infrastructure</i> subsystem.
    /// </summary>
    /// <remarks>
    /// This belongs to the <i>Infrastructure</i> subsystem.
    /// </remarks>
    internal sealed class SubsystemConnector : SubsystemConnectorBase<IContainerRegistrationInternal, IContainerConfigurator>
    {
        #region cTor
        public SubsystemConnector(IDispatcher dispatcher)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
        }
        #endregion

        #region Overrides

        /// <inheritdoc/>
        protected internal override void PrepareContainerForSubsystem(IContainerRegistrationInternal container)
        {
            // The Environment registered next depends on IInfrastructureEnvironment, so that
            // service must be resolvable from the same shared container.
            container.RegisterSingleton<IContainer, ContainerAdapter>();
            container.RegisterSingleton<IEnvironment, Environment>();
        }

        /// <inheritdoc/>
        protected internal override bool ConfigureSubsystem(IContainerRegistrationInternal container, IContainerConfigurator subsystemConfigurator)
        {
            // The wrapper exposes only RegisterSingleton, so this configurator cannot add instance
            // or per-resolve registrations.
            subsystemConfigurator.Configure(new ContainerRegistration(container));

            // True ends ContainerManager's search for a connector for this configurator.
            return true;
        }
        #endregion

        #region Instance fields

        private readonly IDispatcher _dispatcher;
        #endregion
    }
}
