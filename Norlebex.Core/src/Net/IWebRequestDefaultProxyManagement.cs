/*
 * Declares calls to read, replace and reset the default web proxy, to get the original proxy, and
 * to look up a proxy for a given URI; WebProxyUsage numbers three modes from 0 to 2.
 */
using System;
using System.Net;

namespace Norlebex.Core.Net
{
	public interface IWebRequestDefaultProxyManagement
	{
		IWebProxy GetOriginalDefaultWebProxy();

		IWebProxy GetWebRequestDefaultWebProxy();

		void ChangeWebRequestDefaultProxy(IWebProxy proxy);

		bool TryGetProxyForUri(Uri remoteUri, out Uri proxyUri);

		bool CanUseDefaultWebProxyForWebRequest(Uri remoteUri);

		void ResetWebRequestDefaultProxy();
	}

	public enum WebProxyUsage
	{
		NoProxy = 0,
		AutoDetect = 1,
		ManualConfiguration = 2
	}
}
