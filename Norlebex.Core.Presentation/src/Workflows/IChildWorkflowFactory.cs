namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Defines a child workflow factory
    /// </summary>
    public interface IChildWorkflowFactory
    {
        /// <summary>
        /// Creates a workflow instance without any running parent workflow.
        /// </summary>
        /// <typeparam name="TWorkflow">the type of the workflow to create.</typeparam>
        /// <returns>the created  workflow instance.</returns>
        TWorkflow CreateWorkflow<TWorkflow>() where TWorkflow : IWorkflow;

        /// <summary>
        /// Creates a child workflow context.
        /// </summary>
        /// <returns>the created child workflow context.</returns>
        IChildWorkflowContext CreateChildWorkflowContext();
    }
}
