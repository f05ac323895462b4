/*
 * Builds netsh advfirewall command lines that add an allow rule for a TCP port, inbound or
 * outbound, or delete rules by name, and runs each through a NetshExecutor. Both public create
 * methods pass into one private builder that differs only in the dir value. Double quotes are
 * stripped from the name and description because those values are written inside quotes in the
 * command line.
 */
using System.Globalization;
using Norlebex.Installation.Libraries.Common;
using Norlebex.Installation.Libraries.Network.Http.Netsh;

namespace Norlebex.Installation.Libraries.Network.Http
{
    public class FirewallWrapper
    {
        private readonly NetshExecutor _netshExecutor;

        /// <summary>
        /// Reached only through the parameterless constructor, which supplies a default
        /// NetshExecutor.
        /// </summary>
        private FirewallWrapper(NetshExecutor netshExecutor)
        {
            _netshExecutor = netshExecutor;
        }

        public FirewallWrapper()
            : this(new NetshExecutor())
        {
        }

        public void CreateInRuleForTcpPort(ILogService logService, string ruleName, string description, string port)
        {
            CreateRuleForTcpPort("in", logService, ruleName, description, port);
        }

        public void CreateOutRuleForTcpPort(ILogService logService, string ruleName, string description, string port)
        {
            CreateRuleForTcpPort("out", logService, ruleName, description, port);
        }

        private void CreateRuleForTcpPort(string direction, ILogService logService, string ruleName, string description, string port)
        {
            // For example, direction "out", name "Web", description "Site" and port "8080" give:
            // advfirewall firewall add rule name="Web" dir=out action=allow profile=any
            // description="Site" protocol=TCP localport=8080; the port goes in unquoted and
            // unchanged.
            string arguments = string.Format(CultureInfo.InvariantCulture, "{0} name=\"{1}\" dir={2} action=allow profile=any description=\"{3}\" protocol=TCP localport={4}", GenerateFirewallRuleCommand("add"), RemoveQuotes(ruleName), direction, RemoveQuotes(description), port);
            _netshExecutor.Execute(logService, arguments);
        }

        public void DeleteRule(ILogService logService, string ruleName)
        {
            // The rule is identified by its name alone, with no direction or port.
            string arguments = string.Format(CultureInfo.InvariantCulture, "{0} name=\"{1}\"", GenerateFirewallRuleCommand("delete"), RemoveQuotes(ruleName));
            _netshExecutor.Execute(logService, arguments);
        }

        private string GenerateFirewallRuleCommand(string command)
        {
            return string.Format(CultureInfo.InvariantCulture, "advfirewall firewall {0} rule", command);
        }

        private static string RemoveQuotes(string value)
        {
            // A null value stays null, which string.Format writes as empty text between the
            // quotes.
            return value == null ? null : value.Replace("\"", string.Empty);
        }
    }
}
