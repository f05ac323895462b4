/*
 * Removes the firewall rule and the port registration for the configured port, and turns a netsh
 * failure into a failed installer result.
 */
namespace Norlebex.Installation.Actions.Network.Http
{
    using Norlebex.Installation.Actions.Common;
    using Norlebex.Installation.Libraries.Network.Http;
    using Norlebex.Installation.Libraries.Network.Http.Netsh;

    using Microsoft.Deployment.WindowsInstaller;

    public class ClosePortForEveryone : PortForEveryoneBase, ICustomAction
    {
        private readonly FirewallWrapper _firewallWrapper;
        private readonly PortRegistration _portRegistration;

        /// <summary>
        /// Parameterless constructor that supplies default collaborators to the private
        /// constructor.
        /// </summary>
        public ClosePortForEveryone()
            : this(new FirewallWrapper(), new PortRegistration())
        {
        }

        private ClosePortForEveryone(FirewallWrapper firewallWrapper, PortRegistration portRegistration)
        {
            _firewallWrapper = firewallWrapper;
            _portRegistration = portRegistration;
        }
        
        public ActionResult Execute(IActionContext context)
        {
            try
            {
                // The rule is deleted before the port is unregistered. If deletion throws
                // NetshExecutionException, unregistering is skipped and Failure is returned.
                _firewallWrapper.DeleteRule(context, FirewallRuleName);
			    _portRegistration.UnregisterPort(context, Port);

                return ActionResult.Success;
            }
            catch (NetshExecutionException e)
            {
                return HandleNetshException(context, e);
            }
        }
    }
}
