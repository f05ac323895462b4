namespace Norlebex.Core.Presentation.Workflows
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Information about currently running workflows.
    /// </summary>
    public interface IWorkflowRegistrationInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the collection of all currently running workflows.
        /// </summary>
        IEnumerable<IWorkflow> RunningWorkflows { get; }

        /// <summary>
        /// Gets the count of currently running workflows.
        /// </summary>
        int RunningWorkflowsCount { get; }
    }
}
