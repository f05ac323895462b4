// Stand-in for the server-sent-events transport of SignalR 2.0 (Microsoft.AspNet.SignalR.Core, not
// served), its connecting part only: GET <path>/connect?transport=serverSentEvents&connectionData=
// [{"name":"<hub>"}] connects the client to the named hubs (their OnConnected runs) and holds the
// answer open as an event stream with a keep-alive every GlobalHost.Configuration.KeepAlive. When a
// write fails (the client has gone) or the host stops, the hubs' OnDisconnected runs. No hub calls
// or messages travel over it.
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.AspNet.SignalR.Transports
{
	internal static class ServerSentEventsTransport
	{
		private static readonly byte[] Initialized = Encoding.UTF8.GetBytes("data: initialized\n\n");
		private static readonly byte[] KeepAlive = Encoding.UTF8.GetBytes("data: {}\n\n");

		public static IAppBuilder Map(IAppBuilder builder, string path, DefaultDependencyResolver resolver)
		{
			return AppBuilder.Of(builder).Use(async (context, next) =>
			{
				if (context.Request.HttpMethod != "GET" || !string.Equals(context.Path, path + "/connect", StringComparison.OrdinalIgnoreCase))
				{
					await next();
					return;
				}
				var hubs = Regex.Matches(context.Request.QueryString["connectionData"] ?? "", "\"name\"\\s*:\\s*\"([^\"]*)\"")
					.Cast<Match>().Select(match => resolver.ResolveHub(match.Groups[1].Value)).ToList();
				var response = context.Response;
				if (hubs.Count == 0 || hubs.Contains(null) || context.Request.QueryString["transport"] != "serverSentEvents")
				{
					response.StatusCode = 400;
					return;
				}
				response.ContentType = "text/event-stream";
				response.AddHeader("Cache-Control", "no-cache");
				response.SendChunked = true;
				foreach (var hub in hubs)
				{
					await hub.OnConnected();
				}
				try
				{
					for (var data = Initialized; ; data = KeepAlive)
					{
						await response.OutputStream.WriteAsync(data, 0, data.Length);
						await response.OutputStream.FlushAsync();
						await Task.Delay(GlobalHost.Configuration.KeepAlive ?? TimeSpan.FromSeconds(10));
					}
				}
				catch (Exception)
				{
					// the client has gone, or the host has stopped
				}
				foreach (var hub in hubs)
				{
					await hub.OnDisconnected();
				}
			});
		}
	}
}
