namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Interface of a mostly "top level" workflow.
    /// </summary>
    /// <typeparam name="TResult">the return type of the result.</typeparam>
    public interface IWorkflow<out TResult> : IWorkflow
    {
        /// <summary>
        /// Runs the workflow.
        /// </summary>
        /// <returns>the result of the workflow.</returns>
        TResult Run();
    }
}
