// Stand-in for Microsoft.Owin.Cors.CorsOptions and the UseCors extension (Microsoft.Owin.Cors, not
// served): requests with an Origin header that the policy allows get the CORS headers; a preflight
// (OPTIONS with Access-Control-Request-Method) is answered here, 200 if allowed, else 400.
using System.Threading.Tasks;
using Microsoft.Owin.Cors;

namespace Microsoft.Owin.Cors
{
	public class CorsOptions
	{
		/// <summary>
		/// Any origin, header and method, with credentials.
		/// </summary>
		public static readonly CorsOptions AllowAll = new CorsOptions { Rules = new CorsRules("*", "*", "*", true) };

		internal CorsRules Rules { get; private set; }
	}
}

namespace Owin
{
	public static class CorsExtensions
	{
		public static IAppBuilder UseCors(this IAppBuilder builder, CorsOptions options)
		{
			return AppBuilder.Of(builder).Use((context, next) =>
			{
				var request = context.Request;
				var origin = request.Headers["Origin"];
				if (origin == null)
				{
					return next();
				}
				var preflightMethod = request.HttpMethod == "OPTIONS" ? request.Headers["Access-Control-Request-Method"] : null;
				var headers = options.Rules.Evaluate(origin, preflightMethod, request.Headers["Access-Control-Request-Headers"]);
				if (headers != null)
				{
					foreach (var header in headers)
					{
						context.Response.AddHeader(header.Key, header.Value);
					}
				}
				if (preflightMethod == null)
				{
					return next();
				}
				context.Response.StatusCode = headers != null ? 200 : 400;
				return Task.FromResult(0);
			});
		}
	}
}
