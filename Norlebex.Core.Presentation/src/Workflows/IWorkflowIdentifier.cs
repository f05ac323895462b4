namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Defines a workflow identifier interface
    /// </summary>
    public interface IWorkflowIdentifier
    {
        /// <summary>
        /// Gets the source id of the workflow.
        /// </summary>
        WorkflowSourceId SourceId { get; }
    }
}
