/*
 * Tracks the running workflows in a list and hands out a disposable for each registration that
 * removes the workflow again. After every add or remove it refreshes the shared
 * WorkflowRegistrationInfo, raising WorkflowRegistrationInfoUpdated only when that info reports a
 * change.
 */
namespace Norlebex.Core.Presentation.Workflows {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Internal;

    internal class WorkflowRegistrationService : IWorkflowRegistrationManagement, IWorkflowRegistrationService {
        private readonly List<IWorkflow> _runningWorkflows = new List<IWorkflow>();
        private readonly WorkflowRegistrationInfo _workflowRegistrationInfo = new WorkflowRegistrationInfo();

        /// <summary>
        /// Duplicates are found with List.Contains, so registering a workflow while an equal one is
        /// still listed throws InvalidOperationException.
        /// </summary>
        public IDisposable RegisterRunningWorkflow(IWorkflow workflow) {
            Guard.ArgumentNotNull(workflow, "workflow");
            if (_runningWorkflows.Contains(workflow)) {
                throw new InvalidOperationException("Workflow can only be registered once at a time");
            }
            _runningWorkflows.Add(workflow);
            UpdateInfo();
            return new DelegateDisposable(() => UnregisterRunningWorkflow(workflow));
        }

        public IWorkflowRegistrationInfo WorkflowRegistrationInfo {
            get { return _workflowRegistrationInfo; }
        }

        public event EventHandler WorkflowRegistrationInfoUpdated;

        /// <summary>
        /// Returns a copy, so callers can't alter the tracked list.
        /// </summary>
        public IWorkflow[] GetRunningWorkflows()
        {
            return _runningWorkflows.ToArray();
        }

        private void UpdateInfo() {
            if (_workflowRegistrationInfo.Update(_runningWorkflows)) {
                WorkflowRegistrationInfoUpdated.Notify(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removing a workflow that is no longer listed throws, so the same unregistration can't be
        /// repeated.
        /// </summary>
        private void UnregisterRunningWorkflow(IWorkflow workflow) {
            if (!_runningWorkflows.Contains(workflow)) {
                throw new InvalidOperationException("Workflow already unregistered. Unregistering twice is not supported!");
            }
            _runningWorkflows.Remove(workflow);
            UpdateInfo();
        }
    }
}
