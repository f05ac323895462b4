/*
 * Registers the environment, container adapter and application identification that the Domain
 * subsystem resolves, then gives the Domain configurator a ContainerRegistration wrapper over the
 * shared container. Preparation and configuration are triggered by ContainerManager through the
 * base class, as for the other connectors.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Threading;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.PhonemeTest.Domain.Infrastructure;
using Norlebex.PhonemeTest.Infrastructure.Connectors;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.Domain
{
    /// <summary>
    /// Connects the <i>Domain</i> subsystem to the <i>Infrastructure</i> subsystem.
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
            container.RegisterSingleton<IEnvironment, Environment>();
            container.RegisterSingleton<IContainer, ContainerAdapter>();
            // AppIdentification's constructor needs an IProductEnvironment, so that service must
            // be resolvable from the same container when the identification is first resolved.
            container.RegisterSingleton<IAppIdentification, AppIdentification>();
        }

        /// <inheritdoc/>
        protected internal override bool ConfigureSubsystem(IContainerRegistrationInternal container, IContainerConfigurator subsystemConfigurator)
        {
            // No IsRunningInNoah flag is passed here; the Domain wrapper offers singleton
            // registrations, including ones with an initializer that receives a Domain IContainer
            // over the underlying container.
            subsystemConfigurator.Configure(new ContainerRegistration(container));

            // Returning true claims the configurator, so no later connector is offered it.
            return true;
        }
        #endregion

        #region Instance fields

        private readonly IDispatcher _dispatcher;
        #endregion
    }
}
