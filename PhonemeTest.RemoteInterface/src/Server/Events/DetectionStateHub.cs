/*
 * Sends a detectionStateChanged call with no arguments to every connected SignalR client whenever
 * the detection dispatch helper reports a change. The constructor attaches to the helper's event,
 * and a connection count that OnConnected and OnDisconnected keep gates the broadcast.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Events
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.AspNet.SignalR;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Common;

    /// <summary>
    /// The SignalR Hub announcing detection state changes.
    /// </summary>
    public class DetectionStateHub : Hub
    {
        private readonly IDetectionStateDispatchHelper _detectionStateDispatchHelper;
        private int _connectedClientsCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="DetectionStateHub" /> class.
        /// </summary>
        /// <param name="detectionStateDispatchHelper">The Dispatch Helper for the Remote Interface</param>       
        public DetectionStateHub(IDetectionStateDispatchHelper detectionStateDispatchHelper)
        {
            _detectionStateDispatchHelper = detectionStateDispatchHelper;
            // Each constructed hub adds its own handler to the helper's event.
            _detectionStateDispatchHelper.DetectionStateChanged += new EventHandler(this.DetectionStateChanged);
        }

        private void DetectionStateChanged(object sender, EventArgs e)
        {
            if (_connectedClientsCount > 0)
            {
                // Clients.All is dynamic, so the client-side handler must be named exactly
                // detectionStateChanged. No state travels with the call.
                this.Clients.All.detectionStateChanged();
            }
        }

        public override Task OnConnected()
        {
            // Interlocked keeps the count exact when connects and disconnects run on different
            // threads. The handler reads the count without a lock.
            Interlocked.Increment(ref _connectedClientsCount);
            return base.OnConnected();
        }

        public override Task OnDisconnected()
        {
            Interlocked.Decrement(ref _connectedClientsCount);
            return base.OnDisconnected();
        }
    }
}
