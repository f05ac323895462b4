namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Workflow factory.
    /// </summary>
    public interface IWorkflowFactory
    {
        /// <summary>
        /// Creates a workflow instance without any running parent workflow.
        /// </summary>
        /// <typeparam name="TWorkflow">the type of the workflow to create.</typeparam>
        /// <returns>the created  workflow instance.</returns>
        TWorkflow CreateWorkflow<TWorkflow>() where TWorkflow : IWorkflow;
    }
}
