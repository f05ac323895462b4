using System;

namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Interface for management functions for IWorkflowRegistrationService.
    /// </summary>
    public interface IWorkflowRegistrationManagement
    {
        /// <summary>
        /// Initiates a registration for a new workflow.
        /// </summary>
        /// <param name="workflow">the workflow to be registered</param>
        /// <returns>a disposable representing the validity of the workflow information.</returns>
        IDisposable RegisterRunningWorkflow(IWorkflow workflow);
    }
}
