namespace Norlebex.Core.Presentation.Workflows
{
    using System;

    /// <summary>
    /// Registers currently running Workflows.
    /// </summary>
    public interface IWorkflowRegistrationService
    {
        /// <summary>
        /// Gets the implementation of the IWorkflowRegistrationInfo currently used.
        /// </summary>
        IWorkflowRegistrationInfo WorkflowRegistrationInfo { get; }

        /// <summary>
        /// Occurs after each change of the registration info.
        /// </summary>
        event EventHandler WorkflowRegistrationInfoUpdated;

        /// <summary>
        /// Query for the curretnly running Workflows. Is used internally from other components.
        /// Is made public ONLY for component tests purposes.
        /// </summary>
        /// <returns>List of IWorkflows.</returns>
        IWorkflow[] GetRunningWorkflows();
    }
}
