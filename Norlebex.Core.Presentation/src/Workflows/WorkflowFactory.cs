/*
 * Creates top-level workflows by resolving the requested type from the container given at
 * construction, and Guard checks that container for null there. Unlike the child factory, it
 * cannot create child workflow contexts.
 */
namespace Norlebex.Core.Presentation.Workflows
{
    internal class WorkflowFactory : IWorkflowFactory
    {
        private readonly IContainer _container;

        public WorkflowFactory(IContainer container)
        {
            _container = Guard.ArgumentNotNull(container, "container");
        }

        #region IWorkflowFactory Members

        public TWorkflow CreateWorkflow<TWorkflow>() where TWorkflow : IWorkflow
        {
            return _container.Resolve<TWorkflow>();
        }

        #endregion

        public interface IContainer
        {
            T Resolve<T>();
        }
    }
}
