// Stand-in for the configuration types of SignalR 2.0 (Microsoft.AspNet.SignalR.Core, not served):
// GlobalHost.Configuration, HubConfiguration and its dependency resolver, which keeps the hub
// factories registered with it; and the MapSignalR extension, which maps the connect transport to
// /signalr.
using System;
using System.Collections.Generic;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Configuration;
using Microsoft.AspNet.SignalR.Transports;

namespace Microsoft.AspNet.SignalR
{
	public static class GlobalHost
	{
		private static readonly IConfigurationManager _configuration = new DefaultConfigurationManager();

		public static IConfigurationManager Configuration
		{
			get { return _configuration; }
		}
	}

	public class HubConfiguration
	{
		private readonly IDependencyResolver _resolver = new DefaultDependencyResolver();

		public bool EnableDetailedErrors { get; set; }

		public bool EnableJSONP { get; set; }

		public bool EnableJavaScriptProxies { get; set; }

		public IDependencyResolver Resolver
		{
			get { return _resolver; }
		}
	}

	public interface IDependencyResolver
	{
		void Register(Type serviceType, Func<object> activator);
	}

	public class DefaultDependencyResolver : IDependencyResolver
	{
		private readonly Dictionary<Type, Func<object>> _activators = new Dictionary<Type, Func<object>>();

		public void Register(Type serviceType, Func<object> activator)
		{
			_activators[serviceType] = activator;
		}

		/// <summary>
		/// The registered hub of the given name (the class name, in any case, as clients name hubs), or null.
		/// </summary>
		internal Hub ResolveHub(string name)
		{
			foreach (var activator in _activators)
			{
				if (typeof(Hub).IsAssignableFrom(activator.Key) && string.Equals(activator.Key.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return (Hub)activator.Value();
				}
			}
			return null;
		}
	}
}

namespace Microsoft.AspNet.SignalR.Configuration
{
	public interface IConfigurationManager
	{
		TimeSpan DisconnectTimeout { get; set; }

		TimeSpan? KeepAlive { get; set; }
	}

	internal sealed class DefaultConfigurationManager : IConfigurationManager
	{
		public TimeSpan DisconnectTimeout { get; set; }

		public TimeSpan? KeepAlive { get; set; }
	}
}

namespace Owin
{
	public static class OwinExtensions
	{
		public static IAppBuilder MapSignalR(this IAppBuilder builder, HubConfiguration configuration)
		{
			return ServerSentEventsTransport.Map(builder, "/signalr", (DefaultDependencyResolver)configuration.Resolver);
		}
	}
}
