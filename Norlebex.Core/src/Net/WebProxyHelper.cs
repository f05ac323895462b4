/*
 * Builds a WebProxy from address and port text, returning null instead of throwing when the
 * address is empty or malformed.
 */
using System;
using System.Net;

namespace Norlebex.Core.Net
{
	internal static class WebProxyHelper
	{
		internal static WebProxy CreateWebProxySafe(string serverAddress, string serverPort)
		{
			if (String.IsNullOrEmpty(serverAddress) || !Uri.IsWellFormedUriString(serverAddress, UriKind.RelativeOrAbsolute))
			{
				return null;
			}

			int port;
			// A port that does not parse as an int, such as "abc" or null, falls back to the
			// address-only constructor.
			if (!int.TryParse(serverPort, out port))
			{
				return CreateWebProxySafe(serverAddress);
			}

			return CreateWebProxySafe(serverAddress, port);
		}

		internal static WebProxy CreateWebProxySafe(string serverAddress, int port)
		{
			try
			{
				return new WebProxy(serverAddress, port);
			}
			catch (UriFormatException)
			{
				return null;
			}
		}

		internal static WebProxy CreateWebProxySafe(string serverAddress)
		{
			try
			{
				return new WebProxy(serverAddress);
			}
			catch (UriFormatException)
			{
				return null;
			}
		}
	}
}
