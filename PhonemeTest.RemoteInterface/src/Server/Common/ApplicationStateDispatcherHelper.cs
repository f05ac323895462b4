/*
 * Bridges remote requests to the application's IApplicationStateService, which is reached only
 * through IApplicationThreadContextDispatcher so that every read and write runs on the application
 * thread. On construction it subscribes to SettingsUpdated and re-raises each update as
 * ApplicationStateChanged, which ApplicationStateHub listens to. Requests write the connected
 * tablet info or the connection flag and read the current application state.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System;
    using Norlebex.Core.Threading;
    using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;

    public class ApplicationStateDispatcherHelper : IApplicationStateDispatcherHelper
    {
        private readonly ThreadSafeEvent _applicationStateChangedEvent = new ThreadSafeEvent();

        private readonly IApplicationThreadContextDispatcher _contextDispatcher;

        public ApplicationStateDispatcherHelper(IApplicationThreadContextDispatcher contextDispatcher)
        {
            _contextDispatcher = contextDispatcher;
            // The service has to be resolved and subscribed on the application thread, so the work
            // is dispatched rather than done directly. The object result is discarded.
            _contextDispatcher.ExecuteOnApplicationThread<object>(RegisterForEventOnGuiThread);
        }

        private object RegisterForEventOnGuiThread(Infrastructure.IContainer container)
        {
            var applicationStateService = container.Resolve<IApplicationStateService>();
            applicationStateService.SettingsUpdated += ApplicationStateServiceSettingsUpdated;
            return null;
        }

        public ApplicationState GetApplicationState(string info)
        {
            // There are two separate dispatches. The tablet info is written first, so the state
            // read in the second dispatch runs after that write.
            _contextDispatcher.ExecuteOnApplicationThread<object>(
                c =>
                {
                    var applicationStateService = c.Resolve<IApplicationStateService>();
                    applicationStateService.ConnectedTabletInfo = info;
                    return null;
                });

            return _contextDispatcher.ExecuteOnApplicationThread(
                c =>
                {
                    var applicationStateService = c.Resolve<IApplicationStateService>();
                    return applicationStateService.Settings.ApplicationState;
                });
        }

        public void ApplicationStateServiceSettingsUpdated(object sender, EventArgs e)
        {
            _applicationStateChangedEvent.Fire(this, e);
        }

        public event EventHandler ApplicationStateChanged
        {
            add { _applicationStateChangedEvent.AddListener(value); }
            remove { _applicationStateChangedEvent.RemoveListener(value); }
        }

        public void UpdateConnectionToTabletState(bool isConnected)
        {
            // An object type argument with a null return fits the Func shape that
            // ExecuteOnApplicationThread requires when there is no result.
            _contextDispatcher.ExecuteOnApplicationThread<object>(
                c =>
                {
                    var applicationStateService = c.Resolve<IApplicationStateService>();
                    applicationStateService.IsConnectionToTabletActive = isConnected;
                    return null;
                });
        }
    }
}
