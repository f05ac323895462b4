/*
 * Adds inbound and outbound TCP firewall rules for the configured port and registers the port for
 * everyone. A netsh failure becomes a failed installer result.
 */
namespace Norlebex.Installation.Actions.Network.Http
{
    using Norlebex.Installation.Actions.Common;
    using Norlebex.Installation.Libraries.Network.Http;
    using Norlebex.Installation.Libraries.Network.Http.Netsh;

    using Microsoft.Deployment.WindowsInstaller;

    public class OpenPortForEveryone : PortForEveryoneBase, ICustomAction
    {
        private readonly FirewallWrapper _firewallWrapper;
        private readonly PortRegistration _portRegistration;

        public OpenPortForEveryone()
            : this(new FirewallWrapper(), new PortRegistration())
        {
        }

        private OpenPortForEveryone(FirewallWrapper firewallWrapper, PortRegistration portRegistration)
        {
            _firewallWrapper = firewallWrapper;
            _portRegistration = portRegistration;
        }
        
        public ActionResult Execute(IActionContext context)
        {
            try
            {
                // The rule name fills both of the first two string arguments, and the outbound
                // rule below uses it the same way.
                _firewallWrapper.CreateInRuleForTcpPort(context, FirewallRuleName, FirewallRuleName, Port);
                _firewallWrapper.CreateOutRuleForTcpPort(context, FirewallRuleName, FirewallRuleName, Port);
                // The steps run in order and are not undone here. If a later step throws
                // NetshExecutionException, rules already created stay in place while Failure is
                // returned.
                _portRegistration.RegisterPortForEveryone(context, Port);

                return ActionResult.Success;
            }
            catch (NetshExecutionException e)
            {
                return HandleNetshException(context, e);
            }
        }
    }
}
