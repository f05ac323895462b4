/*
 * Holds the two required inputs shared by the open and close port actions, plus their common netsh
 * failure handling.
 */
namespace Norlebex.Installation.Actions.Network.Http
{
    using Norlebex.Installation.Actions.Common;
    using Norlebex.Installation.Libraries.Network.Http.Netsh;

    using Microsoft.Deployment.WindowsInstaller;

    public class PortForEveryoneBase
    {
		[InputParameter("FirewallRuleName", Required = true)]
        public string FirewallRuleName { get; set; }

		[InputParameter("Port", Required = true)]
        public string Port { get; set; }


        /// <summary>
        /// Writes the exception's text into the error message through the context, then returns
        /// Failure so the action counts as failed.
        /// </summary>
        protected ActionResult HandleNetshException(IActionContext context, NetshExecutionException exception)
        {
			context.ErrorFormat("Error executing command \"{0}\"", exception);
            return ActionResult.Failure;
        }
	}
}
