/*
 * Wraps the process-wide WebRequest default proxy so it can be changed and later restored. The
 * first call that needs it records the original proxy once. It tries the default proxy, then the
 * system proxy, and otherwise stores null. Only an original read from the default proxy is ever
 * written back. Reset and Dispose restore it only when it was recorded that way and has since been
 * replaced. Public members hold a private lock. The static WebRequest API is reached through
 * IWebRequest, so it can be replaced through the internal constructor.
 */
namespace Norlebex.Core.Net
{
    using System;
    using System.Configuration;
    using System.Net;

    /// <summary>
    /// Gives access to common proxy handling related operations for the current .NET version.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Wraps the access to the <see cref="WebRequest"/> default web proxy so that the originally
    /// configured proxy is cached and can be restored after it has been changed.
    /// </para>
    /// </remarks>
    public sealed class WebRequestDefaultProxyManagement : IWebRequestDefaultProxyManagement, IDisposable
    {
        /// <summary>
        /// The only logging this class needs: errors with their exceptions, and warnings.
        /// </summary>
        public interface ILogService
        {
            void Error(object message, Exception t);

            void Warn(object message);
        }

        /// <summary>
        /// The three WebRequest operations the class uses, kept behind an interface so they can be
        /// substituted.
        /// </summary>
        public interface IWebRequest
        {
            IWebProxy GetWebRequestDefaultProxy();

            void SetWebRequestDefaultProxy(IWebProxy webProxy);

            IWebProxy GetSystemWebProxy();
        }

        /// <summary>
        /// Forwards each call straight to the static WebRequest members.
        /// </summary>
        private class WebRequestWrapper : IWebRequest
        {
            public IWebProxy GetWebRequestDefaultProxy()
            {
                return WebRequest.DefaultWebProxy;
            }

            public void SetWebRequestDefaultProxy(IWebProxy webProxy)
            {
                WebRequest.DefaultWebProxy = webProxy;
            }

            public IWebProxy GetSystemWebProxy()
            {
                return WebRequest.GetSystemWebProxy();
            }
        }

        public WebRequestDefaultProxyManagement(ILogService logService) : this(logService, new WebRequestWrapper())
        {}

        /// <summary>
        /// Accepts any IWebRequest, letting a substitute stand in for the static WebRequest API.
        /// </summary>
        internal WebRequestDefaultProxyManagement(ILogService logService, IWebRequest proxyApi)
        {
            this._logService = Guard.ArgumentNotNull(logService, "logService");
            this._webRequest = Guard.ArgumentNotNull(proxyApi, "proxyApi");
        }

        public IWebProxy GetOriginalDefaultWebProxy()
        {
            lock (this._lockObject) {
                return this.EnsureOriginalDefaultProxyCached();
            }
        }

        public IWebProxy GetWebRequestDefaultWebProxy()
        {
            lock (this._lockObject) {
                IWebProxy webProxy;
                // Returns null both when no default proxy is set and when reading it failed.
                // Unlike the other members, it does not record the original proxy.
                return TryGetWebRequestDefaultWebProxy(out webProxy) ? webProxy : null;
            }
        }

        /// <summary>
        /// Modifies the <see cref="WebRequest"/> DefaultWebProxy.
        /// </summary>
        /// <param name="proxy">the proxy; null to remove default proxy progam-wide (might lead to unwanted failed http requests).</param>
        public void ChangeWebRequestDefaultProxy(IWebProxy proxy)
        {
            lock (this._lockObject) {
                // The original is recorded before the new proxy is written. Otherwise a first call
                // here would record the replacement as the original.
                this.EnsureOriginalDefaultProxyCached();
                try {
                    this._webRequest.SetWebRequestDefaultProxy(proxy);
                } finally {
                    // Set in finally, so the default proxy counts as changed even when the setter
                    // throws.
                    this._webRequestDefaultProxyModified = true;
                }
            }
        }

        public bool TryGetProxyForUri(Uri remoteUri, out Uri proxyUri)
        {
            lock (this._lockObject) {
                IWebProxy originalProxy = this.EnsureOriginalDefaultProxyCached();
                IWebProxy webProxy;
                // The current default proxy wins unless it bypasses this URI. The recorded
                // original is consulted only after that.
                if (TryGetWebRequestDefaultWebProxy(out webProxy) && !webProxy.IsBypassed(remoteUri)) {
                    proxyUri = webProxy.GetProxy(remoteUri);
                    return true;
                }

                // Falls back to the original, which may be the system proxy, before reporting that
                // no proxy applies.
                if (originalProxy != null && !originalProxy.IsBypassed(remoteUri)) {
                    proxyUri = originalProxy.GetProxy(remoteUri);
                    return true;
                }

                proxyUri = null;
                return false;
            }
        }

        public bool CanUseDefaultWebProxyForWebRequest(Uri remoteUri)
        {
            lock (this._lockObject) {
                IWebProxy webProxy;
                // When the default proxy is missing or unreadable, control drops to the return
                // below.
                if (TryGetWebRequestDefaultWebProxy(out webProxy)) {
                    return CanUseDefaultWebProxyForWebRequest(webProxy, remoteUri);
                }
            }

            // when we have no proxy, a proxy request is never bypassed
            return true;
        }

        private static bool CanUseDefaultWebProxyForWebRequest(IWebProxy webProxy, Uri remoteUri)
        {
            // The remote URI counts as not proxied when the proxy resolves to that same address,
            // or when the proxy bypasses it.
            Uri proxyUri = webProxy.GetProxy(remoteUri);

            // normalize proxy URI to allow string comparison on plain authority name
            string normalizedProxyUri = proxyUri.ToString().TrimEnd(new[] {'/'});

            if (remoteUri.ToString().Equals(normalizedProxyUri, StringComparison.InvariantCultureIgnoreCase) ||
                webProxy.IsBypassed(remoteUri)) {
                return false;
            }

            return true;
        }

        public void ResetWebRequestDefaultProxy()
        {
            lock (this._lockObject) {
                // The modified flag is cleared only when a restore happened, so a later reset can
                // still restore.
                if (TryResetWebRequestDefaultProxy()) {
                    this._webRequestDefaultProxyModified = false;
                }
            }
        }

        private bool TryResetWebRequestDefaultProxy()
        {
            // All three flags are needed. Without a recorded original, an original taken from the
            // system proxy, or an unchanged default proxy, nothing is written.
            if (this._originalProxyRetrieved && this._originalProxyRestorePossiblyRequired && this._webRequestDefaultProxyModified) {
                this._webRequest.SetWebRequestDefaultProxy(this._originalWebProxy);
                return true;
            }

            return false;
        }

        private IWebProxy EnsureOriginalDefaultProxyCached()
        {
            // The lookup happens at most once, so later changes to the default proxy never replace
            // the recorded original.
            if (this._originalProxyRetrieved) {
                return this._originalWebProxy;
            }

            try {
                // The out parameter writes straight into the field. When this check fails, the
                // field holds null before the next attempt.
                if (this.TryGetWebRequestDefaultWebProxy(out this._originalWebProxy)) {
                    // only a reliably detected original default proxy is restored later on
                    this._originalProxyRestorePossiblyRequired = true;
                    return this._originalWebProxy;
                }

                // The restore flag stays false on this path, so reset and Dispose leave the
                // default proxy alone.
                if (this.TryGetSystemWebProxy(out this._originalWebProxy)) {
                    // the system proxy is only used as a fallback and is never restored as default proxy
                    return this._originalWebProxy;
                }

                this._logService.Warn("Default web proxy is not retrievable");
                this._originalWebProxy = null;
                return this._originalWebProxy;
            } finally {
                // Set even when an uncaught exception escapes, so retrieval is never tried again
                // and the original stays null.
                this._originalProxyRetrieved = true;
            }
        }

        private bool TryGetWebRequestDefaultWebProxy(out IWebProxy webProxy)
        {
            // an invalid proxy configuration makes the default proxy getter throw
            try {
                webProxy = this._webRequest.GetWebRequestDefaultProxy();
                return webProxy != null;
            } catch (ConfigurationErrorsException ex) {
                this._logService.Error("Get WebRequest.DefaultWebProxy failed", ex);
            }

            webProxy = null;
            return false;
        }

        private bool TryGetSystemWebProxy(out IWebProxy webProxy)
        {
            try {
                webProxy = this._webRequest.GetSystemWebProxy();
                // Returns true whenever the call does not throw, even if it returns null. Only
                // NullReferenceException is caught.
                return true;
            } catch (NullReferenceException ex) {
                this._logService.Error("WebRequest.GetSystemWebProxy() failed", ex);
            }

            webProxy = null;
            return false;
        }

        private readonly ILogService _logService;

        private readonly IWebRequest _webRequest;

        private IWebProxy _originalWebProxy;

        private bool _originalProxyRetrieved;

        /// <summary>
        /// True only when the original came from the default proxy, which is the only source that
        /// is restored.
        /// </summary>
        private bool _originalProxyRestorePossiblyRequired;

        /// <summary>
        /// Set by ChangeWebRequestDefaultProxy and cleared by a successful
        /// ResetWebRequestDefaultProxy.
        /// </summary>
        private bool _webRequestDefaultProxyModified;

        public void Dispose()
        {
            // The disposed flag makes a second Dispose do nothing.
            if (!this._disposed)
            {
                // Dispose writes the original back under the same three conditions as
                // ResetWebRequestDefaultProxy.
                this.TryResetWebRequestDefaultProxy();
                this._disposed = true;
            }
        }

        private readonly object _lockObject = new object();

        private bool _disposed;
    }
}
