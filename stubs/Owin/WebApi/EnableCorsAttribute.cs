// Stand-in for System.Web.Http.Cors (Microsoft.AspNet.WebApi.Cors, not served): EnableCorsAttribute
// as the policy and the HttpConfiguration.EnableCors extension, which adds a message handler that
// gives allowed cross-origin requests their CORS headers and answers preflights (200, or 400 when refused).
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Cors;
using Microsoft.Owin.Cors;

namespace System.Web.Http.Cors
{
	/// <summary>
	/// The interface declares no members here, unlike the library's ICorsPolicyProvider, which has
	/// GetCorsPolicyAsync.
	/// </summary>
	public interface ICorsPolicyProvider
	{
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
	public sealed class EnableCorsAttribute : Attribute, ICorsPolicyProvider
	{
		public EnableCorsAttribute(string origins, string headers, string methods)
		{
			// Credentials are never allowed in this stub; the library's attribute has a
			// SupportsCredentials property, false by default, that can turn them on.
			Rules = new CorsRules(origins, headers, methods, false);
		}

		internal CorsRules Rules { get; private set; }
	}
}

namespace System.Web.Http
{
	public static class CorsHttpConfigurationExtensions
	{
		/// <summary>
		/// The stand-in knows the policy of an <see cref="EnableCorsAttribute"/> only.
		/// </summary>
		public static void EnableCors(this HttpConfiguration httpConfiguration, ICorsPolicyProvider defaultPolicyProvider)
		{
			httpConfiguration.MessageHandlers.Add(new CorsMessageHandler(((EnableCorsAttribute)defaultPolicyProvider).Rules));
		}

		private sealed class CorsMessageHandler : DelegatingHandler
		{
			private readonly CorsRules _rules;

			public CorsMessageHandler(CorsRules rules)
			{
				_rules = rules;
			}

			protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
			{
				var origin = Header(request, "Origin");
				if (origin == null)
				{
					return await base.SendAsync(request, cancellationToken);
				}
				var preflightMethod = request.Method == HttpMethod.Options ? Header(request, "Access-Control-Request-Method") : null;
				var headers = _rules.Evaluate(origin, preflightMethod, Header(request, "Access-Control-Request-Headers"));
				var response = preflightMethod == null
					? await base.SendAsync(request, cancellationToken)
					: request.CreateResponse(headers != null ? HttpStatusCode.OK : HttpStatusCode.BadRequest);
				if (headers != null)
				{
					foreach (var header in headers)
					{
						response.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				return response;
			}

			private static string Header(HttpRequestMessage request, string name)
			{
				System.Collections.Generic.IEnumerable<string> values;
				return request.Headers.TryGetValues(name, out values) ? string.Join(",", values) : null;
			}
		}
	}
}
