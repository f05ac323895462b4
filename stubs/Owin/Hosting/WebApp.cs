// Stand-in for Microsoft.Owin.Hosting.WebApp (Microsoft.Owin.Hosting with the HttpListener server,
// not served): builds the pipeline with the startup action and serves it on an HttpListener at
// the given URL until the returned object is disposed.
using System;
using System.Net;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Hosting
{
	public static class WebApp
	{
		public static IDisposable Start(string url, Action<IAppBuilder> startup)
		{
			var app = new AppBuilder();
			startup(app);
			return new Server(url, app);
		}

		private sealed class Server : IDisposable
		{
			private readonly HttpListener _listener = new HttpListener();
			private readonly AppBuilder _app;

			public Server(string url, AppBuilder app)
			{
				_app = app;
				_listener.Prefixes.Add(url);
				_listener.Start();
				Task.Run(Listen);
			}

			private async Task Listen()
			{
				while (_listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = await _listener.GetContextAsync();
					}
					catch (Exception)
					{
						return; // stopped
					}
					var ignored = Task.Run(() => _app.Invoke(context));
				}
			}

			public void Dispose()
			{
				_listener.Close();
				_app.Dispose();
			}
		}
	}
}
