// Stand-in for Owin.IAppBuilder (Owin) and the Katana app builder behind it (not served): the
// middleware that the Use* extensions add run in order for each request that WebApp.Start's
// HttpListener takes; a request that none of them answers gets 404.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace Owin
{
	public interface IAppBuilder
	{
	}

	internal sealed class AppBuilder : IAppBuilder, IDisposable
	{
		private readonly List<Func<OwinContext, Func<Task>, Task>> _middleware = new List<Func<OwinContext, Func<Task>, Task>>();
		private readonly List<IDisposable> _disposables = new List<IDisposable>();

		internal static AppBuilder Of(IAppBuilder builder)
		{
			return (AppBuilder)builder;
		}

		internal IAppBuilder Use(Func<OwinContext, Func<Task>, Task> middleware)
		{
			_middleware.Add(middleware);
			return this;
		}

		internal void DisposeOnStop(IDisposable disposable)
		{
			_disposables.Add(disposable);
		}

		internal async Task Invoke(HttpListenerContext listenerContext)
		{
			try
			{
				await Run(new OwinContext(listenerContext), 0);
			}
			catch (Exception)
			{
				try
				{
					listenerContext.Response.StatusCode = 500;
				}
				catch (Exception)
				{
					// the answer has started already
				}
			}
			finally
			{
				listenerContext.Response.Close();
			}
		}

		private Task Run(OwinContext context, int index)
		{
			if (index == _middleware.Count)
			{
				context.Response.StatusCode = 404;
				return Task.FromResult(0);
			}
			return _middleware[index](context, () => Run(context, index + 1));
		}

		public void Dispose()
		{
			_disposables.ForEach(d => d.Dispose());
		}
	}
}
