// Stand-in for the UseWebApi extension of Microsoft.AspNet.WebApi.Owin (System.Web.Http.Owin, not
// served): each request is turned into an HttpRequestMessage and sent through the served Web API's
// HttpServer with the given configuration; its answer is written back. When Web API finds no route
// for the request, the request goes on to the next middleware.
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Hosting;
using Microsoft.Owin;

namespace Owin
{
	public static class WebApiAppBuilderExtensions
	{
		public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
		{
			var app = AppBuilder.Of(builder);
			var invoker = new HttpMessageInvoker(new HttpServer(configuration), true);
			app.DisposeOnStop(invoker);
			return app.Use(async (context, next) =>
			{
				using (var request = CreateRequest(context))
				using (var response = await invoker.SendAsync(request, CancellationToken.None))
				{
					object noRouteMatched;
					if (response.StatusCode == HttpStatusCode.NotFound
						&& request.Properties.TryGetValue(HttpPropertyKeys.NoRouteMatched, out noRouteMatched) && (bool)noRouteMatched)
					{
						await next();
						return;
					}
					await WriteResponse(response, context.Response);
				}
			});
		}

		private static HttpRequestMessage CreateRequest(OwinContext context)
		{
			var source = context.Request;
			var request = new HttpRequestMessage(new HttpMethod(source.HttpMethod), source.Url);
			if (source.HasEntityBody)
			{
				request.Content = new StreamContent(source.InputStream);
			}
			foreach (string name in source.Headers)
			{
				var values = source.Headers.GetValues(name);
				if (!request.Headers.TryAddWithoutValidation(name, values) && request.Content != null)
				{
					request.Content.Headers.TryAddWithoutValidation(name, values);
				}
			}
			return request;
		}

		private static async Task WriteResponse(HttpResponseMessage source, HttpListenerResponse response)
		{
			response.StatusCode = (int)source.StatusCode;
			foreach (var header in source.Headers)
			{
				response.AddHeader(header.Key, string.Join(", ", header.Value));
			}
			if (source.Content == null)
			{
				return;
			}
			foreach (var header in source.Content.Headers.Where(h => h.Key != "Content-Length"))
			{
				response.AddHeader(header.Key, string.Join(", ", header.Value));
			}
			var body = await source.Content.ReadAsByteArrayAsync();
			response.ContentLength64 = body.Length;
			await response.OutputStream.WriteAsync(body, 0, body.Length);
		}
	}
}
