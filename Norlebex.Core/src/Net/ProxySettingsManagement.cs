/*
 * Holds the user's proxy choices and pushes them to the process-wide default proxy through
 * IWebRequestDefaultProxyManagement. Every property read and write goes through one lock. A write
 * sets a modified flag only when the value really changes. ActivateProxySettings takes the same
 * lock and applies the settings only while that flag is set, then clears it. Setters alone never
 * touch the default proxy, so callers must call ActivateProxySettings after their changes.
 */
namespace Norlebex.Core.Net
{
    using System.Net;

    /// <summary>
    /// <para>
    /// Holds the proxy settings and applies them to the default web proxy
    /// when <see cref="ActivateProxySettings"/> is called after a change.
    /// </para>
    /// </summary>
    public sealed class ProxySettingsManagement : IProxySettingsManagement
    {
        public ProxySettingsManagement(IWebRequestDefaultProxyManagement webRequestDefaultProxyManagement)
        {
            // The defaults describe automatic detection with no server and no credentials.
            this._webProxyUsage = WebProxyUsage.AutoDetect;
            this._useProxyAuthentication = false;
            this._proxyAuthenticationUserName = string.Empty;
            this._proxyAuthenticationPassword = string.Empty;
            this._proxyAuthenticationDomain = string.Empty;
            this._proxyServerAddress = string.Empty;
            this._proxyServerPort = string.Empty;
            // Starting as modified makes the first ActivateProxySettings apply the defaults even
            // when no setter was called.
            this._isModified = true;

            this._webRequestDefaultProxyManagement = Guard.ArgumentNotNull(webRequestDefaultProxyManagement, "webRequestDefaultProxyManagement");
        }

        /// <summary>
        /// Re-creates the respective default proxy from the current <see cref="IProxySettingsManagement"/> settings.
        /// </summary>
        public void ActivateProxySettings()
        {
            // Holding the lock for the whole update keeps a concurrent setter from changing fields
            // halfway through, and keeps its change from being lost when the flag is cleared.
            lock (this._lockObject)
            {
                if (this.IsModifiedSinceLastMarkApplied())
                {
                    this.UpdateDefaultWebProxy();
                }
            }
        }

        public WebProxyUsage WebProxyUsage
        {
            get { return this.GetFieldValue(ref this._webProxyUsage); }
            set { this.ChangeFieldValue(ref this._webProxyUsage, value); }
        }

        public string ProxyServerAddress
        {
            get { return this.GetFieldValue(ref this._proxyServerAddress); }
            set { this.ChangeFieldValue(ref this._proxyServerAddress, value); }
        }

        public string ProxyServerPort
        {
            get { return this.GetFieldValue(ref this._proxyServerPort); }
            set { this.ChangeFieldValue(ref this._proxyServerPort, value); }
        }

        public bool UseProxyAuthentication
        {
            get { return this.GetFieldValue(ref this._useProxyAuthentication); }
            set { this.ChangeFieldValue(ref this._useProxyAuthentication, value); }
        }

        public string ProxyAuthenticationUserName
        {
            get { return this.GetFieldValue(ref this._proxyAuthenticationUserName); }
            set { this.ChangeFieldValue(ref this._proxyAuthenticationUserName, value); }
        }

        public string ProxyAuthenticationPassword
        {
            get { return this.GetFieldValue(ref this._proxyAuthenticationPassword); }
            set { this.ChangeFieldValue(ref this._proxyAuthenticationPassword, value); }
        }

        public string ProxyAuthenticationDomain
        {
            get { return this.GetFieldValue(ref this._proxyAuthenticationDomain); }
            set { this.ChangeFieldValue(ref this._proxyAuthenticationDomain, value); }
        }

        private void UpdateDefaultWebProxy()
        {
            // The fields are read directly because the lock is already held by
            // ActivateProxySettings.
            switch (this._webProxyUsage)
            {
                case WebProxyUsage.AutoDetect:
                    // AutoDetect restores whatever default proxy the management object recorded at
                    // first use, rather than building a new one.
                    this._webRequestDefaultProxyManagement.ResetWebRequestDefaultProxy();
                    break;
                case WebProxyUsage.ManualConfiguration:
                    // A null result from CreateWebProxy is passed on unchanged, which sets the
                    // default proxy to null.
                    IWebProxy webProxy = this.CreateWebProxy();
                    this._webRequestDefaultProxyManagement.ChangeWebRequestDefaultProxy(webProxy);
                    break;
                default:
                    // Any other usage value, including values not declared in the enum, sets no
                    // default proxy at all.
                    this._webRequestDefaultProxyManagement.ChangeWebRequestDefaultProxy(null);
                    break;
            }

            // Reached only when the switch finishes without throwing. If applying fails, the flag
            // stays set and the next ActivateProxySettings tries again.
            this.MarkApplied();
        }

        private IWebProxy CreateWebProxy()
        {
            WebProxy webProxy = WebProxyHelper.CreateWebProxySafe(this._proxyServerAddress, this._proxyServerPort);
            // A null proxy gets no credentials and is returned as is.
            if (webProxy != null)
            {
                if (this._useProxyAuthentication)
                {
                    webProxy.Credentials = new NetworkCredential(
                        this._proxyAuthenticationUserName,
                        this._proxyAuthenticationPassword,
                        this._proxyAuthenticationDomain);
                }
                else
                {
                    // Without explicit authentication, the proxy uses the process's default
                    // credentials.
                    webProxy.Credentials = CredentialCache.DefaultCredentials;
                }
            }

            return webProxy;
        }

        private readonly IWebRequestDefaultProxyManagement _webRequestDefaultProxyManagement;

        private WebProxyUsage _webProxyUsage;

        private bool _useProxyAuthentication;

        private string _proxyAuthenticationUserName;

        private string _proxyAuthenticationPassword;

        private string _proxyAuthenticationDomain;

        private string _proxyServerAddress;

        private string _proxyServerPort;

        /// <summary>
        /// True means the stored settings differ from those last applied, or have never been
        /// applied.
        /// </summary>
        private bool _isModified;

        private readonly object _lockObject = new object();

        private bool IsModifiedSinceLastMarkApplied()
        {
            return this._isModified;
        }

        private void MarkApplied()
        {
            this._isModified = false;
        }

        /// <summary>
        /// The ref parameter lets one helper read any field under the lock.
        /// </summary>
        private T GetFieldValue<T>(ref T field)
        {
            lock (this._lockObject)
            {
                return field;
            }
        }

        private void ChangeFieldValue<T>(ref T field, T value)
        {
            lock (this._lockObject)
            {
                // Setting a value equal to the current one leaves the flag untouched, so repeated
                // identical writes do not cause a reapply.
                if (!Equals(field, value)) {
                    field = value;
                    this._isModified = true;
                }
            }
        }
    }
}
