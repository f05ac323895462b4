/*
 * Wires the UserInterface subsystem into the shared container: it registers the UI-facing
 * environment, container adapter and a wizard factory, then hands the UserInterface configurator
 * the IsRunningInNoah flag and a registration wrapper. The file also holds
 * DependencyInjectionContainerBasedWizardFactory, which creates wizards by resolving them from the
 * core container.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.Infrastructure.Connectors;
using Norlebex.PhonemeTest.Infrastructure.Connectors.UserInterface;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.UserInterface
{
    /// <summary>
    /// Connects the <i>UserInterface</i> subsystem to the <i>Infrastructure</i> subsystem.
    /// </summary>
    /// <remarks>
    /// This belongs to the <i>Infrastructure</i> subsystem.
    /// </remarks>
    internal sealed class SubsystemConnector : SubsystemConnectorBase<IContainerRegistrationInternal, IContainerConfigurator>
    {
        #region cTor
        public SubsystemConnector(IDispatcher dispatcher, IIntegrationContext integrationContext)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            // IsRunningInNoah is read from this context only when ConfigureSubsystem runs.
            _integrationContext = Guard.ArgumentNotNull(integrationContext, "integrationContext");
        }
        #endregion

        #region Overrides

        /// <inheritdoc/>
        protected internal override void PrepareContainerForSubsystem(IContainerRegistrationInternal container)
        {
            container.RegisterSingleton<IEnvironment, Environment>();
            container.RegisterSingleton<IContainer, ContainerAdapter>();
            // Unlike the two services above, the wizard factory is registered with RegisterType
            // instead of as a singleton; its constructor takes the core
            // IDependencyInjectionContainer, which the container must supply.
            container.RegisterType<IWizardFactory, DependencyInjectionContainerBasedWizardFactory>();
        }

        /// <inheritdoc/>
        protected internal override bool ConfigureSubsystem(IContainerRegistrationInternal container, IContainerConfigurator subsystemConfigurator)
        {
            // Here the flag comes first and the registration second, the reverse of the
            // ApplicationServices connector; the UserInterface wrapper also allows instance and
            // RegisterType registrations.
            subsystemConfigurator.Configure(_integrationContext.IsRunningInNoah, new ContainerRegistration(container));

            return true;
        }
        #endregion

        #region Instance fields

        private readonly IDispatcher _dispatcher;

        private readonly IIntegrationContext _integrationContext;
        #endregion
    }

    /// <summary>
    /// Each CreateWizard call resolves TWizard from the container, so whether a call yields a new
    /// wizard depends on how TWizard is registered, and an unregistered type behaves as the
    /// container's Resolve does.
    /// </summary>
    public class DependencyInjectionContainerBasedWizardFactory: IWizardFactory
    {
        #region cTor
        public DependencyInjectionContainerBasedWizardFactory(global::Norlebex.Core.IoC.IDependencyInjectionContainer container)
        {
            _container = Guard.ArgumentNotNull(container, "container");
        }
        #endregion

        /// <inheritdoc/>
        public TWizard CreateWizard<TWizard>() where TWizard : IWizard
        {
            return this._container.Resolve<TWizard>();
        }

        #region Instance fields

        private readonly global::Norlebex.Core.IoC.IDependencyInjectionContainer _container;
        #endregion
    }
}
