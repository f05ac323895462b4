namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Defines an identifiable workflow
    /// </summary>
    /// <typeparam name="TResult">the type of the result.</typeparam>
    public interface IIdentifiableWorkflow<out TResult> : IWorkflow<TResult>, IWorkflow
    {
        /// <summary>
        /// Runs the workflow with a specific source id.
        /// </summary>
        /// <param name="sourceId">the source id</param>
        /// <returns>the result of the workflow.</returns>
        TResult Run(WorkflowSourceId sourceId);
    }
}
