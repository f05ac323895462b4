/*
 * Adapts an IChildDependencyInjectionContainer to the container contract that ChildWorkflowContext
 * needs. Registration, resolution and disposal are all forwarded to the wrapped container.
 */
namespace Norlebex.Core.Presentation.Infrastructure.Internal
{
    using Workflows;
    using Workflows.Internal;

    public class ChildWorkflowContextContainer : ChildWorkflowContext.IContainer
    {
        private readonly IChildDependencyInjectionContainer _container;

        public ChildWorkflowContextContainer(IChildDependencyInjectionContainer container)
        {
            _container = container;
        }

        void ChildWorkflowContext.IContainer.RegisterExternallyControlled(IChildWorkflowFactory workflowFactory)
        {
            _container.RegisterExternallyControlledInstance(workflowFactory);
        }

        /// <summary>
        /// The wrapped container is cast to IDependencyInjectionContainer for singleton
        /// registration, so it must implement that interface or the cast throws.
        /// </summary>
        void ChildWorkflowContext.IContainer.RegisterSingletonInstance<T>(T instance)
        {
            ((IDependencyInjectionContainer)_container).RegisterSingletonInstance(instance);
        }

        T ChildWorkflowContext.IContainer.Resolve<T>()
        {
            return ((IDependencyInjectionContainer)_container).Resolve<T>();
        }

        /// <summary>
        /// Each new child container gets its own new adapter, so every nested context has a
        /// container object of its own.
        /// </summary>
        ChildWorkflowContext.IContainer ChildWorkflowContext.IContainer.CreateChildContainer()
        {
            return new ChildWorkflowContextContainer(_container.CreateChildContainer());
        }

        /// <summary>
        /// ChildWorkflowContext.Dispose reaches the wrapped container through this method.
        /// </summary>
        public void Dispose()
        {
            _container.Dispose();
        }
    }
}
