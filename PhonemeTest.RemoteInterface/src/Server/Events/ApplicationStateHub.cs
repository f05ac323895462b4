/*
 * SignalR hub that tells connected clients when the application state changes and reports to the
 * application whether any client is connected. It relies on being one shared instance, because it
 * counts connections in a field.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Events
{
    using System;
    using System.Threading;
    using Microsoft.AspNet.SignalR;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Common;

    public class ApplicationStateHub : Hub
    {
        private readonly IApplicationStateDispatcherHelper _applicationStateDispatcherHelper;

        private int _connectedClientsCount;

        public ApplicationStateHub(IApplicationStateDispatcherHelper applicationStateDispatcherHelper)
        {
            _applicationStateDispatcherHelper = applicationStateDispatcherHelper;
            _applicationStateDispatcherHelper.ApplicationStateChanged += ApplicationStateChanged;
        }

        private void ApplicationStateChanged(object sender, EventArgs e)
        {
            if (_connectedClientsCount > 0)
            {
                Clients.All.applicationStateChanged();
            }
        }

        public override System.Threading.Tasks.Task OnConnected()
        {
            // Interlocked keeps concurrent connects and disconnects from losing counts. For
            // example, two clients connect (2), one leaves (1, still connected), then the other
            // leaves (0) and the application is told the tablet connection is gone.
            Interlocked.Increment(ref _connectedClientsCount);
            if (_connectedClientsCount > 0)
            {
                _applicationStateDispatcherHelper.UpdateConnectionToTabletState(true);
            }

            return base.OnConnected();
        }

        public override System.Threading.Tasks.Task OnDisconnected()
        {
            Interlocked.Decrement(ref _connectedClientsCount);
            if (_connectedClientsCount == 0)
            {
                _applicationStateDispatcherHelper.UpdateConnectionToTabletState(false);
            }

            return base.OnDisconnected();
        }
    }
}
