/*
 * Reserves or releases an HTTP URL ACL for a port on any host name by building netsh http urlacl
 * commands and running them through a NetshExecutor. A reservation can name a given user or the
 * local name of the Everyone group. Release names only the URL, so it removes the reservation
 * whatever user it was made for.
 */
using System.Globalization;
using System.Security.Principal;
using Norlebex.Installation.Libraries.Common;
using Norlebex.Installation.Libraries.Network.Http.Netsh;

namespace Norlebex.Installation.Libraries.Network.Http
{
    public class PortRegistration
    {
        private readonly NetshExecutor _netshExecutor;

        // Source: http://stackoverflow.com/questions/11035033/getting-localized-windows-user-accounts-by-code
        private string UserEveryone
        {
            // Note: We use SID in order to work on localized Windows versions

            get
            {
                // The name is resolved again on each read of the property.
                SecurityIdentifier sid = new SecurityIdentifier("S-1-1-0");
                NTAccount account = sid.Translate(typeof(NTAccount)) as NTAccount;

                return account.ToString();
            }
        }

        private PortRegistration(NetshExecutor netshExecutor)
        {
            _netshExecutor = netshExecutor;
        }

        public PortRegistration()
            : this(new NetshExecutor())
        {
        }

        public void RegisterPortForEveryone(ILogService logService, string port)
        {
            RegisterPortForUser(logService, port, UserEveryone);
        }

        public void RegisterPortForUser(ILogService logService, string port, string userName)
        {
            string arguments = string.Format(CultureInfo.InvariantCulture, "{0} url={1} user=\"{2}\"", GenerateUrlAclCommand("add"),
                ConstructUniversalUrlForPort(port), RemoveQuotes(userName));

            _netshExecutor.Execute(logService, arguments);
        }

        public void UnregisterPort(ILogService logService, string port)
        {
            // The URL is built the same way as when registering, since the reservation is matched
            // by URL.
            string arguments = string.Format(CultureInfo.InvariantCulture, "{0} url={1}", GenerateUrlAclCommand("delete"),
                ConstructUniversalUrlForPort(port));

            _netshExecutor.Execute(logService, arguments);
        }

        private string ConstructUniversalUrlForPort(string port)
        {
            // The "+" wildcard makes the reservation apply to any host name on that port.
            return string.Format(CultureInfo.InvariantCulture, "http://+:{0}/", port);
        }

        private string GenerateUrlAclCommand(string command)
        {
            return string.Format(CultureInfo.InvariantCulture, "http {0} urlacl", command);
        }

        private static string RemoveQuotes(string value)
        {
            // A null user name stays null and is written as empty quotes.
            return value == null ? null : value.Replace("\"", string.Empty);
        }
    }
}
