/*
 * Adapts the container manager to the application-level IContainer contract, forwarding every
 * Resolve call unchanged to the manager.
 */
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.ApplicationServices
{
    public class ContainerAdapter : IContainer
    {
        private readonly IContainerManager _containerManager;

        public ContainerAdapter(IContainerManager containerManager)
        {
            _containerManager = containerManager;
        }

        public T Resolve<T>()
        {
            return _containerManager.Resolve<T>();
        }
    }
}
