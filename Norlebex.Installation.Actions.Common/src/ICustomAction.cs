/*
 * Defines the contract every custom action implements, returning an installer result.
 */
using Microsoft.Deployment.WindowsInstaller;

namespace Norlebex.Installation.Actions.Common
{
    public interface ICustomAction
    {
        ActionResult Execute(IActionContext context);
    }
}
