/*
 * A disposable workflow context that owns its container. It registers itself in that container as
 * an externally controlled IChildWorkflowFactory, and it registers controllers as singletons. It
 * resolves workflows from the container and creates nested contexts, each on a new child
 * container. Disposing the context disposes its container.
 */
namespace Norlebex.Core.Presentation.Workflows.Internal
{
    internal sealed class ChildWorkflowContext : IChildWorkflowContext, System.IDisposable, IChildWorkflowFactory
    {
        private readonly IContainer _container;

        public ChildWorkflowContext(IContainer container)
        {
            _container = Guard.ArgumentNotNull(container, "container");
            // Registration happens in the constructor, before any Resolve, so anything resolved
            // later from this container can be given this context.
            _container.RegisterExternallyControlled(this);
        }

        public void RegisterController<TController>(TController controller)
        {
            // Each call registers the given instance as the singleton for TController in this
            // context's own container.
            _container.RegisterSingletonInstance(controller);
        }

        public void Dispose()
        {
            _container.Dispose();
        }

        #region IChildWorkflowFactory Members

        public TWorkflow CreateWorkflow<TWorkflow>() where TWorkflow : IWorkflow
        {
            return _container.Resolve<TWorkflow>();
        }

        public IChildWorkflowContext CreateChildWorkflowContext()
        {
            // The nested context registers itself in the new child container, not in this
            // context's container.
            return new ChildWorkflowContext(_container.CreateChildContainer());
        }

        #endregion

        public interface IContainer : System.IDisposable
        {
            void RegisterExternallyControlled(IChildWorkflowFactory workflowFactory);
            void RegisterSingletonInstance<T>(T instance);
            T Resolve<T>();

            /// <summary>
            /// Creates a child container and returns it (not the same object).
            /// </summary>
            /// <returns>The child container (not the same object).</returns>
            IContainer CreateChildContainer();
        }
    }
}
