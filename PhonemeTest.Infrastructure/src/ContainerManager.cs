/*
 * Builds and owns the application's dependency injection container and exposes it through
 * IContainerManager, forwarding registration and resolve calls to it. CreateContainer is the only
 * way to construct one: the constructor creates the container, registers the manager itself and an
 * active-threads registry, adds core infrastructure services, then connects the subsystems.
 * Connecting reads the core's configuration sections; sections that are connector factories supply
 * connectors, every other section is a container configurator, and each configurator is matched to
 * the first connector that accepts it. Dispose stops tracked threads before disposing the
 * container.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Norlebex.Core;
using Norlebex.Core.IoC;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Infrastructure;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.Infrastructure.Connectors;
using Norlebex.PhonemeTest.Infrastructure.Internal;
using Norlebex.PhonemeTest.Infrastructure.Threading;
using IDependencyInjectionContainer = Norlebex.Core.IoC.IDependencyInjectionContainer;

namespace Norlebex.PhonemeTest.Infrastructure
{
    /// <summary>
    /// The base class of the dependency injection container for the PhonemeTest application.
    /// </summary>
    /// <remarks>
    /// Provides central core services.
    /// </remarks>
    public sealed class ContainerManager : IDisposable, IContainerManager
    {
        #region Member functions

        /// <summary>
        /// Gets an instance of the interface.
        /// </summary>
        /// <returns>the core</returns>
        public ICore Core
        {
            get { return _core; }
        }

        /// <inheritdoc/>
        public void RegisterSingletonInstance<TTo>(TTo instance)
        {
            // Every registration and resolve member below forwards unchanged to the wrapped
            // container, so behaviour on duplicate registrations or unknown types is the
            // container's.
            _container.RegisterSingletonInstance(instance);
        }

        /// <inheritdoc/>
        public void RegisterSingleton<TFrom, TTo>()
            where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>();
        }

        /// <inheritdoc/>
        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        /// <inheritdoc/>
        public object Resolve(Type type)
        {
            return _container.Resolve(type);
        }

        /// <inheritdoc/>
        public IEnumerable<T> ResolveAll<T>()
        {
            return _container.ResolveAll<T>();
        }

        /// <inheritdoc/>
        public T Resolve<T>(string name)
        {
            return _container.Resolve<T>(name);
        }

        /// <inheritdoc/>
        public void RegisterExternallyControlledInstance<TTo>(TTo instance)
        {
            _container.RegisterExternallyControlledInstance(instance);
        }

        /// <inheritdoc/>
        public void RegisterExternallyControlledInstance<TTo>(string name, TTo instance)
        {
            _container.RegisterExternallyControlledInstance(name, instance);
        }

        static public ContainerManager CreateContainer(ICore core, IDispatcher dispatcher)
        {
            Guard.ArgumentNotNull(core, "core");

            return new ContainerManager(core, dispatcher);
        }
        #endregion

        #region cTor
        private ContainerManager(ICore core, IDispatcher dispatcher)
        {
            _core = core;
            // The order matters: the container, holding this manager and the thread registry, must
            // exist before infrastructure services are added, and those are registered before
            // subsystem connectors and configurators run against the same container.
            _container = ContainerManager.CreateContainerInternal(this, core, out _activeThreadsRegistry);

            ContainerManager.RegisterInfrastructure(core, _container, dispatcher);
            ContainerManager.ConnectSubsystems(_container, core, dispatcher);
        }
        #endregion

        #region Member functions

        static private IDependencyInjectionContainer CreateContainerInternal(IContainerManager containerManager, ICore core, out ActiveThreadsRegistry activeThreadsRegistry)
        {
            var container = core.CreateContainer();
            // Registering the manager as an externally controlled instance lets the
            // ContainerAdapter classes, which take an IContainerManager, receive this manager.
            container.RegisterExternallyControlledInstance(containerManager);

            var activeThreadsRegistryLogService = new ActiveThreadsRegistryLogService(core.LogManager.ResolveLogService(typeof(ActiveThreadsRegistry).AsLogCategory()));
            // The registry also leaves through the out parameter because Dispose needs the
            // concrete ActiveThreadsRegistry; the cast below registers it in the container only as
            // IActiveThreadsRegistry.
            activeThreadsRegistry = new ActiveThreadsRegistry(activeThreadsRegistryLogService);
            container.RegisterExternallyControlledInstance((IActiveThreadsRegistry)activeThreadsRegistry);

            return container;
        }

        static private void ConnectSubsystems(IDependencyInjectionContainer container, ICore core, IDispatcher dispatcher)
        {
            var connectors = new List<ISubsystemConnector<IContainerRegistrationInternal>>();
            // Sections are split in one pass, and configurators are applied only after it, so a
            // configurator listed before the factory section still finds its connectors.
            var containerConfigurators = new List<ConfigurationSection>();

            foreach (var subsystemConfigurator in core.ConfigurationSectionsProvider.ConfigurationSections)
            {
                ISubsystemConnectorFactory subsystemConnectorFactory = subsystemConfigurator as ISubsystemConnectorFactory;
                if (subsystemConnectorFactory != null)
                {
                    connectors.AddRange(subsystemConnectorFactory.CreateConnectors(core.IntegrationContext, dispatcher));
                }
                else
                {
                    ContainerManager.CheckContainerConfiguratorName(subsystemConfigurator);
                    containerConfigurators.Add(subsystemConfigurator);
                }

                // Apart from that split, any section that also implements IContainerPreparer
                // prepares the raw container immediately, in section order and before any
                // connector runs.
                IContainerPreparer containerPreparer = subsystemConfigurator as IContainerPreparer;
                if (containerPreparer != null)
                {
                    containerPreparer.PrepareContainer(container);
                }
            }

            // One registration wrapper over the container is shared by all connectors and
            // configurators.
            ContainerRegistration containerRegistration = new ContainerRegistration(container);

            foreach (var containerConfigurator in containerConfigurators)
            {
                // Every connector may prepare for this configurator; the base class lets each
                // prepare at most once and only for a configurator of its own type, so the first
                // matching section triggers its registrations.
                connectors.ForEach(
                    connector => connector.TryPrepareContainerForSubsystem(containerRegistration, containerConfigurator));

                foreach (var connector in connectors)
                {
                    // Connectors are tried in the order the factory yields them (UserInterface,
                    // ApplicationServices, Domain, RemoteInterface); the first that connects
                    // claims the configurator. A section no connector accepts is passed over
                    // without error.
                    if (connector.TryConnectSubsystem(containerRegistration, containerConfigurator))
                    {
                        break;
                    }
                }
            }
        }

        private static void RegisterInfrastructure(ICore core, IDependencyInjectionContainer guiContainer, IDispatcher dispatcher)
        {
            guiContainer.RegisterSingletonInstance(dispatcher);

            // The background-task and workflow helpers take the adapter type, so the container is
            // wrapped before those registrations.
            DependencyInjectionContainerAdapter adaptedGuiContainer = new DependencyInjectionContainerAdapter(guiContainer);
            ServiceInfrastructureHelper.RegisterBackgroundTasksService<BackgroundTasksLogService>(adaptedGuiContainer);
            ServiceInfrastructureHelper.RegisterWorkflowInfrastructure(adaptedGuiContainer);
            guiContainer.RegisterExternallyControlledInstance<ITranslationManager>(core.TranslationManager);
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this check are compiled in only when
        /// DEBUG is defined; other builds accept any class name. A section class named
        /// MyConfigurator throws here, MyContainerConfigurator passes.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void CheckContainerConfiguratorName(object containerConfigurator)
        {
            string className = containerConfigurator.GetType().Name;
            if (!className.EndsWith("ContainerConfigurator"))
            {
                throw new ApplicationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Please rename the {0} to end with ContainerConfigurator", className));
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // A second Dispose returns at once, so threads are stopped and the container disposed
            // only once.
            if (_disposed)
                return;

            _disposed = true;

            // The finally block disposes the container even if stopping threads throws; that
            // exception still propagates afterwards.
            try
            {
                _activeThreadsRegistry.StopAllActiveThreads();
            }
            finally
            {
                _container.Dispose();
            }
        }
        #endregion

        #region Instance fields

        bool _disposed;

        private readonly ICore _core;

        private readonly IDependencyInjectionContainer _container;

        private readonly ActiveThreadsRegistry _activeThreadsRegistry;
        #endregion
    }
}
