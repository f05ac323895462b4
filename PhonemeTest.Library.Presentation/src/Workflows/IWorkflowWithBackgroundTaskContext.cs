/*
 * Bundles the background task service, workflow registration management and dispatcher that a
 * background-task workflow engine receives at construction.
 */
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.Workflows;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows
{
    public interface IWorkflowWithBackgroundTaskContext
    {
        IBackgroundTasksService BackgroundTasksService { get; }
        IWorkflowRegistrationManagement WorkflowRegistrationManagement { get; }
        IDispatcher Dispatcher { get; }
    }
}
