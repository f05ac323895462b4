/*
 * Unity extension that removes every build plan strategy from the container when it is
 * initialized.
 */
using Microsoft.Practices.Unity;

namespace Norlebex.Core.IoC.Unity.Internal
{
    internal class BuildPlanStrategiesClearingExtension : UnityContainerExtension
    {
        protected override void Initialize()
        {
            Context.BuildPlanStrategies.Clear();
        }
    }
}
