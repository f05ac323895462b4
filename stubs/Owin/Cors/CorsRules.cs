// Part of the CORS stand-ins (Microsoft.Owin.Cors and Microsoft.AspNet.WebApi.Cors, not served):
// the policy check both share. Lists are comma-separated; "*" allows any value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Owin.Cors
{
	internal sealed class CorsRules
	{
		private readonly string[] _origins;
		private readonly string[] _headers;
		private readonly string[] _methods;
		private readonly bool _supportsCredentials;

		public CorsRules(string origins, string headers, string methods, bool supportsCredentials)
		{
			_origins = Split(origins);
			_headers = Split(headers);
			_methods = Split(methods);
			_supportsCredentials = supportsCredentials;
		}

		/// <summary>
		/// The CORS response headers for a request from <paramref name="origin"/>; null when the policy refuses it.
		/// A preflight names the method and headers the real request will use.
		/// </summary>
		public IDictionary<string, string> Evaluate(string origin, string preflightMethod, string preflightHeaders)
		{
			if (!Allows(_origins, origin))
			{
				return null;
			}
			var result = new Dictionary<string, string>();
			result["Access-Control-Allow-Origin"] = _origins.Contains("*") && !_supportsCredentials ? "*" : origin;
			if (_supportsCredentials)
			{
				result["Access-Control-Allow-Credentials"] = "true";
			}
			if (preflightMethod != null)
			{
				var headers = Split(preflightHeaders);
				if (!Allows(_methods, preflightMethod) || !headers.All(h => Allows(_headers, h)))
				{
					return null;
				}
				result["Access-Control-Allow-Methods"] = preflightMethod;
				if (headers.Length > 0)
				{
					result["Access-Control-Allow-Headers"] = string.Join(",", headers);
				}
			}
			return result;
		}

		private static bool Allows(string[] allowed, string value)
		{
			return allowed.Contains("*") || allowed.Contains(value, StringComparer.OrdinalIgnoreCase);
		}

		private static string[] Split(string list)
		{
			return (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
		}
	}
}
