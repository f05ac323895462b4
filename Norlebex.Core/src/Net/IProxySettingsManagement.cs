/*
 * Holds settable values for the proxy mode, server address, port and optional credentials with a
 * domain. The port is kept as a string. ActivateProxySettings takes no arguments and is separate
 * from every setter.
 */
namespace Norlebex.Core.Net
{
	public interface IProxySettingsManagement
	{
		void ActivateProxySettings();

		WebProxyUsage WebProxyUsage
		{
			get;
			set;
		}

		string ProxyServerAddress
		{
			get;
			set;
		}

		string ProxyServerPort
		{
			get;
			set;
		}

		bool UseProxyAuthentication
		{
			get;
			set;
		}

		string ProxyAuthenticationUserName
		{
			get;
			set;
		}

		string ProxyAuthenticationPassword
		{
			get;
			set;
		}

		string ProxyAuthenticationDomain
		{
			get;
			set;
		}
	}
}
