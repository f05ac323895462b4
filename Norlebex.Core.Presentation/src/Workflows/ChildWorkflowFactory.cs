namespace Norlebex.Core.Presentation.Workflows
{
    using Internal;

    /// <summary>
    /// The root factory resolves workflows directly and opens child scopes. Unlike
    /// ChildWorkflowContext, it never disposes its container.
    /// </summary>
    internal class ChildWorkflowFactory : IChildWorkflowFactory
    {
        private readonly IContainer _container;

        public ChildWorkflowFactory(IContainer container)
        {
            _container = Guard.ArgumentNotNull(container, "container");
        }

        #region IChildWorkflowFactory Members

        public TWorkflow CreateWorkflow<TWorkflow>() where TWorkflow : IWorkflow
        {
            return _container.Resolve<TWorkflow>();
        }

        public IChildWorkflowContext CreateChildWorkflowContext()
        {
            // Each call returns a new context over a fresh child container, and the caller owns
            // and disposes it.
            return new ChildWorkflowContext(_container.CreateChildContainer());
        }

        #endregion

        public interface IContainer
        {
            T Resolve<T>();

            /// <summary>
            /// Creates a child container and returns it (not the same object).
            /// </summary>
            /// <returns>The child container (not the same object).</returns>
            ChildWorkflowContext.IContainer CreateChildContainer();
        }
    }
}
