/*
 * Workflow screen built on DelegateDisposable, taking either an action or another object's Dispose
 * method.
 */
namespace Norlebex.Core.Presentation.Workflows {
    using System;

    public class DisposableBasedWorkflowScreen : DelegateDisposable, IWorkflowScreen {
        public DisposableBasedWorkflowScreen(IDisposable disposable) : base(disposable.Dispose, true) {}
        public DisposableBasedWorkflowScreen(Action disposeAction) : base(disposeAction, true) {}
    }
}
