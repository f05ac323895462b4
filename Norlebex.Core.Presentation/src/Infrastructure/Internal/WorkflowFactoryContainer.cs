/*
 * Adapts an IDependencyInjectionContainer to WorkflowFactory's contract, which needs only Resolve,
 * so no registration or child containers are offered.
 */
namespace Norlebex.Core.Presentation.Infrastructure.Internal
{
    using Workflows;

    public class WorkflowFactoryContainer : WorkflowFactory.IContainer
    {
        private readonly IDependencyInjectionContainer _container;

        public WorkflowFactoryContainer(IDependencyInjectionContainer container)
        {
            _container = container;
        }

        T WorkflowFactory.IContainer.Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
