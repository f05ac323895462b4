// Stand-in for Microsoft.AspNet.SignalR.Hub of SignalR 2.0 (Microsoft.AspNet.SignalR.Core, not
// served; a push server): hubs are made and registered by their owners, clients connect through
// the transport that MapSignalR maps (OnConnected, OnDisconnected), and calls on Clients.All go
// nowhere.
using System.Dynamic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
	public abstract class Hub
	{
		private readonly HubConnectionContext _clients = new HubConnectionContext();

		public HubConnectionContext Clients
		{
			get { return _clients; }
		}

		public virtual Task OnConnected()
		{
			return Task.FromResult(0);
		}

		public virtual Task OnDisconnected()
		{
			return Task.FromResult(0);
		}
	}
}

namespace Microsoft.AspNet.SignalR.Hubs
{
	public class HubConnectionContext
	{
		private readonly NoClients _all = new NoClients();

		public dynamic All
		{
			get { return _all; }
		}

		/// <summary>
		/// Takes any client method call and sends it to nobody.
		/// </summary>
		private sealed class NoClients : DynamicObject
		{
			public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
			{
				result = Task.FromResult(0);
				return true;
			}
		}
	}
}
