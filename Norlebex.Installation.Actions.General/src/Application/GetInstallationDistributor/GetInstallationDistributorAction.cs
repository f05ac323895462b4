namespace Norlebex.Installation.Actions.General.Application.GetInstallationDistributor
{
    using Microsoft.Deployment.WindowsInstaller;

    using Norlebex.Installation.Actions.Common;

    /// <summary>
    /// Action for the Distributor of the current Installation; it performs no work yet.
    /// </summary>
    public class GetInstallationDistributorAction : ICustomAction
    {
        /// <summary>
        /// Performs no work and reports success.
        /// </summary>
        /// <param name="context">
        /// The context of the CustomAction.
        /// </param>
        /// <returns>
        /// Whether the Action was successful.
        /// </returns>
        public ActionResult Execute(IActionContext context)
        {
            // Always reports success without reading or writing any session property.
            return ActionResult.Success;
        }
    }
}
