// Stand-in for the request context of Microsoft.Owin (not served), over an HttpListenerContext.
// Path is the unescaped request path, which the default-files middleware rewrites.
using System;
using System.Net;

namespace Microsoft.Owin
{
	internal sealed class OwinContext
	{
		public OwinContext(HttpListenerContext context)
		{
			Request = context.Request;
			Response = context.Response;
			Path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
		}

		public HttpListenerRequest Request { get; private set; }

		public HttpListenerResponse Response { get; private set; }

		public string Path { get; set; }

		public bool IsGetOrHead
		{
			get { return Request.HttpMethod == "GET" || Request.HttpMethod == "HEAD"; }
		}
	}
}
