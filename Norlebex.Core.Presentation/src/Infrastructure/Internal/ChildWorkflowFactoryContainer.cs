/*
 * Adapts an IDependencyInjectionContainer to ChildWorkflowFactory's container contract. Resolve
 * passes straight through. CreateChildContainer wraps a new child of the container in a
 * ChildWorkflowContextContainer, which a ChildWorkflowContext can be built on.
 */
namespace Norlebex.Core.Presentation.Infrastructure.Internal
{
    using Workflows;
    using Workflows.Internal;

    public class ChildWorkflowFactoryContainer : ChildWorkflowFactory.IContainer
    {
        private readonly IDependencyInjectionContainer _container;

        public ChildWorkflowFactoryContainer(IDependencyInjectionContainer container)
        {
            _container = container;
        }

        T ChildWorkflowFactory.IContainer.Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        ChildWorkflowContext.IContainer ChildWorkflowFactory.IContainer.CreateChildContainer()
        {
            return new ChildWorkflowContextContainer(_container.CreateChildContainer());
        }
    }
}
