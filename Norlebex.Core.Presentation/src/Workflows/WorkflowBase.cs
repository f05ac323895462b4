/*
 * Base for single-use workflows. A derived class must call SetAsInitialized before Run, and Run
 * registers the instance as running for as long as RunInternal executes, logging the start and
 * either the finish or the failure.
 */
namespace Norlebex.Core.Presentation.Workflows {
    using System;
    using Norlebex.Core.Logging;

    public abstract class WorkflowBase<TResult> : IIdentifiableWorkflow<TResult> {
        private readonly IWorkflowRegistrationManagement _workflowRegistrationManagement;
        private bool _isInitialized;
        private bool _hasBeenRun;

        protected WorkflowBase(ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement) {
            LogService = Guard.ArgumentNotNull(logService, "logService");
            _workflowRegistrationManagement = Guard.ArgumentNotNull(workflowRegistrationManagement, "workflowRegistrationManagement");
        }
        
        /// <summary>
        /// SourceId is set before the checks in Run, so it is stored even if Run then throws.
        /// </summary>
        public TResult Run(WorkflowSourceId sourceId) {
            SourceId = sourceId;
            return Run();
        }

        /// <summary>
        /// The initialization check and the run-once check come before registration. The finally
        /// marks the instance as run even when registration or RunInternal throws, so a failed run
        /// can't be retried on the same instance.
        /// </summary>
        public TResult Run() {
            EnsureIsInitialized();
            EnsureHasNotBeenRun();
            try {
                using (_workflowRegistrationManagement.RegisterRunningWorkflow(this)) {
                    LogService.Info("Workflow started");
                    try {
                        var result = RunInternal();
                        LogService.Info("Workflow finished");
                        return result;
                    }
                    catch(Exception e) {
                        LogService.Warn("Workflow failed", e);
                        throw;
                    }                    
                }
            }
            finally {
                _hasBeenRun = true;
            }
        }
        public WorkflowSourceId SourceId { get; private set; }
        protected ILogService LogService { get; private set; }
        protected abstract TResult RunInternal();

        /// <summary>
        /// A second call throws, so initialization happens only once.
        /// </summary>
        protected void SetAsInitialized() {
            if (_isInitialized) {
                throw new InvalidOperationException("Only allowed to be called once");
            }
            _isInitialized = true;
        }

        private void EnsureIsInitialized() {
            if (!_isInitialized) {
                throw new InvalidOperationException("Workflow not yet initialized");
            }
        }

        private void EnsureHasNotBeenRun() {
            if (_hasBeenRun) {
                throw new InvalidOperationException("A workflow instance can only be run once. You need to create a new instance for each run");
            }
        }
    }
}
