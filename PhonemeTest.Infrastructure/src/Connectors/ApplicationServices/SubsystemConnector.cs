/*
 * Registers the services the ApplicationServices subsystem resolves from Infrastructure, then
 * hands the matching configurator a registration wrapper and the IsRunningInNoah flag.
 * ContainerManager drives both steps through the base class: PrepareContainerForSubsystem runs at
 * most once per connector instance, when the first configurator section of the bound
 * IContainerConfigurator type is seen, and ConfigureSubsystem runs for each such section. All
 * registrations go into the one container shared with the other subsystems.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.Infrastructure.Analytics;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Factory;
using Norlebex.PhonemeTest.Infrastructure.Connectors;
using IContainer = Norlebex.PhonemeTest.ApplicationServices.Infrastructure.IContainer;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.ApplicationServices
{
    /// <summary>
    /// Connects the <i>ApplicationServices</i> subsystem to the <i>Infrastructure</i> subsystem.
    /// </summary>
    internal sealed class SubsystemConnector : SubsystemConnectorBase<IContainerRegistrationInternal, IContainerConfigurator>
    {
        #region cTor

        public SubsystemConnector(IDispatcher dispatcher, IIntegrationContext integrationContext)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            // The context is kept so that ConfigureSubsystem reads IsRunningInNoah when
            // configuration happens, not when the connector is built.
            _integrationContext = Guard.ArgumentNotNull(integrationContext, "integrationContext");
        }
        #endregion

        #region Overrides

        /// <inheritdoc/>
        protected internal override void PrepareContainerForSubsystem(IContainerRegistrationInternal container)
        {
            container.RegisterSingleton<IEnvironment, Environment>();
            container.RegisterSingleton<IContainer, ContainerAdapter>();
            // note: wire-up the configuration before wiring-up the analytics, since later uses the former
            container.RegisterSingleton<IApplicationSettings, ApplicationSettings>();

            // analytics
            container.RegisterSingleton<IAnalyticsConfigurationSerializer, AnalyticsConfigurationSerializer>();
            // The configuration provider and tracker factory are registered next to the provider
            // that uses them, so all analytics services come from the same shared container.
            container.RegisterSingleton<IAnalyticsConfigurationProvider, AnalyticsConfigurationProvider>();
            container.RegisterSingleton<IAnalyticsTrackerFactory, AnalyticsTrackerFactory>();
            container.RegisterSingleton<IAnalyticsProvider, Analytics.AnalyticsProvider>();
        }

        /// <inheritdoc/>
        protected internal override bool ConfigureSubsystem(IContainerRegistrationInternal container, IContainerConfigurator subsystemConfigurator)
        {
            // The flag is read from the integration context on each call and passed after the
            // registration wrapper, so the configurator can make its registrations depend on
            // IsRunningInNoah.
            subsystemConfigurator.Configure(new ContainerRegistration(container), _integrationContext.IsRunningInNoah);

            // Returning true makes TryConnectSubsystem succeed, so ContainerManager offers this
            // configurator section to no later connector.
            return true;
        }
        #endregion

        #region Instance fields

        private readonly IDispatcher _dispatcher;

        private readonly IIntegrationContext _integrationContext;
        #endregion
    }
}
