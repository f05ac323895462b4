/*
 * Hosts the remote interface as a self-hosted OWIN web app. The constructor builds a separate
 * dependency container that holds a dispatcher onto the application thread and the four state
 * dispatch helpers. It also derives the listen address from the configured port. Start launches
 * the server, whose pipeline adds Web API, then SignalR, then static files, each reading from that
 * container or the environment. Dispose stops the server if it started, then disposes the
 * container.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Hosting
{
    using System;
    using Microsoft.Owin.Hosting;
    using Owin;
    using Norlebex.Core;
    using Norlebex.Core.IoC;
    using Norlebex.Core.Logging;
    using Norlebex.Core.Presentation.Threading;
    using Norlebex.PhonemeTest.ApplicationServices.Settings;
    using Norlebex.PhonemeTest.RemoteInterface.Hosting.Client;
    using Norlebex.PhonemeTest.RemoteInterface.Hosting.Events;
    using Norlebex.PhonemeTest.RemoteInterface.Hosting.States;
    using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Common;

    public sealed class RemoteInterfaceHost : IRemoteInterfaceHost, IDisposable
    {
        #region fields

        /// <summary>
        /// Default base URI; its port is replaced by the configured one.
        /// </summary>
        private readonly string _baseAddress = "http://+:9000/";

        private readonly IEnvironment _environment;
        private readonly IDependencyInjectionContainer _rootContainer;
        /// <summary>
        /// Set only when WebApp.Start succeeds. It stays null if Start was never called or threw.
        /// </summary>
        private IDisposable _webApp;
        private readonly ILogService _logService;

        #endregion

        #region constructors

        public RemoteInterfaceHost([LogServiceName] ILogService logService, IContainer container, IDispatcher dispatcher, IEnvironment environment, IGlobalSettings globalSettings)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            Guard.ArgumentNotNull(container, "container");
            Guard.ArgumentNotNull(dispatcher, "dispatcher");
            Guard.ArgumentNotNull(globalSettings, "globalSettings");

            _environment = Guard.ArgumentNotNull(environment, "environment");
            // The container built here is owned by this host, is disposed in Dispose and is the
            // one every OWIN component below resolves from.
            _rootContainer = PrepareChildContainer(container, dispatcher);

            // replace default port with configured one
            _baseAddress = _baseAddress.Replace("9000", globalSettings.SecondScreenTabletPortNumber.ToInvariantString());
        }
        #endregion

        #region IRemoteInterfaceHost implementation

        public void Dispose()
        {
            if (_webApp != null)
            {
                _webApp.Dispose();
            }
            _rootContainer.Dispose();
        }

        public void Start()
        {
            try
            {
                // WebApp.Start calls ConfigureAndStartOwinPipeline to build the pipeline before it
                // listens. On any exception the address is only logged at debug level and Start
                // returns normally with no server running.
                _webApp = WebApp.Start(_baseAddress, ConfigureAndStartOwinPipeline);
            }
            catch (Exception)
            {
                _logService.DebugFormat("Start RemoteInterfaceHost failed on address {0}", _baseAddress);
            }
        }

        #endregion

        #region private methods

        private void ConfigureAndStartOwinPipeline(IAppBuilder app)
        {
            // Registration order is pipeline order: requests reach Web API first, then SignalR,
            // then the static files.
            WebApiConfig.ConfigureAndUseWebApi(app, _rootContainer);
            SignalRConfig.ConfigureAndUseSignalR(app, _rootContainer);

            StaticFilesConfig.ConfigureAndUseStaticFiles(app, _environment);
        }

        /// <summary>
        /// Builds a new container rather than using the application's one. The application's
        /// container and dispatcher reach the helpers only through
        /// ApplicationThreadContextDispatcher, which runs their work on the application thread.
        /// </summary>
        private IDependencyInjectionContainer PrepareChildContainer(IContainer container, IDispatcher dispatcher)
        {
            var remoteInterfaceContainer = DependencyInjectionContainerFactory.CreateDependencyInjectionContainer();
            // Registered as a ready instance because it needs the application's dispatcher and
            // container, which this container does not hold.
            remoteInterfaceContainer.RegisterSingletonInstance<IApplicationThreadContextDispatcher>(new ApplicationThreadContextDispatcher(dispatcher, container));
            // ApplicationStateDispatcherHelper subscribes to the application event in its
            // constructor. As a singleton it subscribes once, and the hub and every controller
            // scope share it.
            remoteInterfaceContainer.RegisterSingleton<IApplicationStateDispatcherHelper, ApplicationStateDispatcherHelper>();
            remoteInterfaceContainer.RegisterSingleton<IRecognitionStateDispatchHelper, RecognitionStateDispatchHelper>();
            remoteInterfaceContainer.RegisterSingleton<IDistinctionStateDispatchHelper, DistinctionStateDispatchHelper>();
            remoteInterfaceContainer.RegisterSingleton<IDetectionStateDispatchHelper, DetectionStateDispatchHelper>();

            return remoteInterfaceContainer;
        }

        #endregion
    }
}
