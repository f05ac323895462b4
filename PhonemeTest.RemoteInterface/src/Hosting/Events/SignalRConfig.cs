/*
 * Wires SignalR into the OWIN pipeline for the remote interface. It resolves the four state
 * dispatch helpers from the given container, builds one hub per helper and keeps each in a static
 * field. It then registers resolver factories that hand back those same instances, so every client
 * call and every helper event goes through one long-lived hub of each kind. CORS is opened to all
 * origins before the hubs are mapped.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Hosting.Events
{
    using System;
    using Microsoft.AspNet.SignalR;
    using Microsoft.Owin.Cors;
    using Owin;
    using Norlebex.Core.IoC;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Common;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Events;

    public class SignalRConfig
    {
        #region static fields

        /// <summary>
        /// ApplicationStateHub subscribes to its helper's event in its constructor and counts
        /// connections in a field. That works only because the factories below return this one
        /// instance on every resolve.
        /// </summary>
        private static ApplicationStateHub _applicationStateHub;
        private static RecognitionStateHub _recognitionStateHub;
        private static DistinctionStateHub _distinctionStateHub;
        private static DetectionStateHub _detectionStateHub;

        #endregion

        #region public methods

        public static void ConfigureAndUseSignalR(IAppBuilder appBuilder, IDependencyInjectionContainer rootContainer)
        {
            var applicationStateHelper = rootContainer.Resolve<IApplicationStateDispatcherHelper>();
            var recognitionStateHelper = rootContainer.Resolve<IRecognitionStateDispatchHelper>();
            var distinctionStateHelper = rootContainer.Resolve<IDistinctionStateDispatchHelper>();
            var detectionStateHelper = rootContainer.Resolve<IDetectionStateDispatchHelper>();
            
            // KeepAlive may be at most a third of DisconnectTimeout, and 2 s is exactly 6 s / 3.
            // Setting DisconnectTimeout first matters, because setting it resets KeepAlive.
            GlobalHost.Configuration.DisconnectTimeout = TimeSpan.FromSeconds(6);
            GlobalHost.Configuration.KeepAlive = TimeSpan.FromSeconds(2);

            _applicationStateHub = new ApplicationStateHub(applicationStateHelper);
            _recognitionStateHub = new RecognitionStateHub(recognitionStateHelper);
            _distinctionStateHub = new DistinctionStateHub(distinctionStateHelper);
            _detectionStateHub = new DetectionStateHub(detectionStateHelper);

            var configuration = new HubConfiguration
            {
                EnableDetailedErrors = true,
                EnableJSONP = true,
                EnableJavaScriptProxies = true,
            };

            configuration.Resolver.Register(typeof(ApplicationStateHub), () => _applicationStateHub);
            configuration.Resolver.Register(typeof(RecognitionStateHub), () => _recognitionStateHub);
            configuration.Resolver.Register(typeof(DistinctionStateHub), () => _distinctionStateHub);
            configuration.Resolver.Register(typeof(DetectionStateHub), () => _detectionStateHub);

            // Registered before MapSignalR so the CORS middleware runs ahead of SignalR in the
            // pipeline.
            appBuilder.UseCors(CorsOptions.AllowAll);
            appBuilder.MapSignalR(configuration);
        }
        #endregion
    }
}
