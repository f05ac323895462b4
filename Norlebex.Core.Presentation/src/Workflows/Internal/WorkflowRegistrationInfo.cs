/*
 * Snapshot of the running workflows and their count, raising PropertyChanged for each property
 * whose value Update changes.
 */
namespace Norlebex.Core.Presentation.Workflows.Internal {
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;

    public class WorkflowRegistrationInfo : IWorkflowRegistrationInfo {
        private int _runningWorkflowsCount;
        private IEnumerable<IWorkflow> _runningWorkflows;

        public bool Update(IEnumerable<IWorkflow> runningWorkflows) {
            var hasChanged = PropertyChanged.ChangeAndNotify(ref _runningWorkflows, runningWorkflows, this, () => RunningWorkflows);
            // The notify call comes before the || so it runs even when hasChanged is already true,
            // and Update returns true if either property changed. Count() enumerates the sequence
            // and throws on null.
            hasChanged = PropertyChanged.ChangeAndNotify(ref _runningWorkflowsCount, runningWorkflows.Count(), this, () => RunningWorkflowsCount) || hasChanged;
            return hasChanged;
        }

        public IEnumerable<IWorkflow> RunningWorkflows {
            get { return _runningWorkflows; }
        }

        public int RunningWorkflowsCount {
            get { return _runningWorkflowsCount; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
