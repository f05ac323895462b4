/*
 * Base for stage-driven workflow engines: a derived class implements ProcessCurrentStage, and
 * RunEngine loops on the result it returns, moving to another stage, reprocessing the same one or
 * returning the workflow result. Inside a stage, WaitForUserAction runs a nested dispatcher frame
 * until SetUserAction or CancelWaitForUserAction ends it, so UI handlers feed actions back into
 * the synchronous loop. Stage changes go through the CurrentStage setter, and the result helpers
 * refuse to run while a wait is in progress.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Common;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows
{
    public abstract class WorkflowEngineBase<TResult, TEngineStage, TUserAction> : WorkflowWithBackgroundTaskBase<TResult>, IWorkflowEngine<TEngineStage>
        where TResult : struct
        where TUserAction : struct
    {
        /// <summary>
        /// One reusable frame for all waits; WaitForUserAction sets Continue to true before pushing
        /// it, and setting Continue to false lets the pushed frame exit.
        /// </summary>
        private readonly DispatcherFrame _userActionDispatcherFrame = new DispatcherFrame();
        /// <summary>
        /// Marks a wait in progress; used to reject a second concurrent wait and to block the
        /// result helpers during a wait.
        /// </summary>
        private readonly UpdatingState _waitingForUserActionUpdatingState = new UpdatingState();
        /// <summary>
        /// Action delivered to the current wait; null means none, which a cancelled wait returns.
        /// </summary>
        private TUserAction? _lastUserAction;

        private TEngineStage _currentStage;

        protected WorkflowEngineBase(ILogService logService, IWorkflowWithBackgroundTaskContext engineContext, TEngineStage initialState)
            : base(logService, engineContext)
        {
            // Set directly, so neither CurrentStageChanged nor OnEngineStageChanged fires for the
            // initial stage.
            _currentStage = initialState;
            LogService.DebugFormat("Initial stage: '{0}'", initialState);
        }

        public event EventHandler CurrentStageChanged;

        public TEngineStage CurrentStage
        {
            get { return _currentStage; }
            protected set
            {
                // Only when ChangeAndNotify reports a change is the stage logged and
                // OnEngineStageChanged called; reassigning the same stage does nothing more.
                if (CurrentStageChanged.ChangeAndNotify(ref _currentStage, value, this))
                {
                    LogService.DebugFormat("Changed stage to '{0}'", _currentStage);
                    OnEngineStageChanged(_currentStage);
                }
            }
        }

        protected abstract ProcessResult ProcessCurrentStage();

        /// <summary>
        /// A finish result returns its value, a move result assigns CurrentStage and loops, a
        /// reprocess result loops on the same stage; any other result, including null, breaks out
        /// and throws. A move to the stage already current raises no change event and acts like a
        /// reprocess.
        /// </summary>
        protected virtual TResult RunEngine()
        {
            while (true)
            {
                var processResult = ProcessCurrentStage();

                var finishWorkflowResult = processResult as FinishWorkflowProcessResult;
                if (finishWorkflowResult != null)
                {
                    return finishWorkflowResult.WorkflowResult;
                }

                var moveToStageResult = processResult as MoveToStageProcessResult;
                if (moveToStageResult != null)
                {
                    CurrentStage = moveToStageResult.NextEngineStage;
                    continue;
                }

                var reprocessCurrentStageResult = processResult as ReprocessCurrentStageProcessResult;
                if (reprocessCurrentStageResult != null)
                {
                    continue;
                }

                break;
            }

            throw new InvalidOperationException("No valid ProcessResult given");
        }

        /// <summary>
        /// Soft guard: outside the listed stages it logs the rejected call and returns false
        /// instead of throwing.
        /// </summary>
        protected bool EnsureInStages(params TEngineStage[] engineStages)
        {
            if (IsInAnyStage(engineStages))
            {
                return true;
            }

            LogService.DebugFormat("InvalidOperationException: Call forbidden in stage {0} (ignored)", CurrentStage);
            return false;
        }

        protected bool IsInAnyStage(params TEngineStage[] engineStages)
        {
            // Uses default equality of TEngineStage; an empty list gives false.
            return engineStages.Contains(CurrentStage);
        }

        /// <summary>
        /// Stores the action and ends the frame; with no wait active, the next WaitForUserAction
        /// clears it first, so it is never returned.
        /// </summary>
        protected void SetUserAction(TUserAction userAction)
        {
            _lastUserAction = userAction;
            _userActionDispatcherFrame.Continue = false;
        }

        /// <summary>
        /// Ends a pending wait so WaitForUserAction returns null.
        /// </summary>
        protected void CancelWaitForUserAction()
        {
            _lastUserAction = null;
            _userActionDispatcherFrame.Continue = false;
        }

        /// <summary>
        /// Not reentrant: a second call while one waits throws NotSupportedException. Example: a
        /// stage calls this, a handler calls SetUserAction(Next), the frame ends and Next is
        /// returned.
        /// </summary>
        protected TUserAction? WaitForUserAction()
        {
            if (_waitingForUserActionUpdatingState.IsUpdating)
            {
                throw new NotSupportedException("Only synchronous waiting for one use action allowed at a time!");
            }

            using (_waitingForUserActionUpdatingState.MarkAsUpdating())
            {
                _lastUserAction = null;
                _userActionDispatcherFrame.Continue = true;
                Dispatcher.PushFrame(_userActionDispatcherFrame);
                return _lastUserAction;
            }
        }

        /// <summary>
        /// Always throws, with its own message for a null action; the ProcessResult return type
        /// lets a stage write return ThrowInvalidUserAction(action).
        /// </summary>
        protected ProcessResult ThrowInvalidUserAction(TUserAction? userAction)
        {
            if (userAction.HasValue)
            {
                throw new InvalidOperationException(Core.Format.Invariant("UserAction {0} not expected in stage {1}", userAction, CurrentStage));
            }

            throw new InvalidOperationException(Core.Format.Invariant("No UserAction not expected in stage {0}", CurrentStage));
        }

        protected ProcessResult ThrowInvalidStage(TEngineStage stage)
        {
            throw new InvalidOperationException(Core.Format.Invariant("Stage {0} not implemented", stage));
        }

        protected bool IsWaitingForUserAction()
        {
            return _waitingForUserActionUpdatingState.IsUpdating;
        }

        /// <summary>
        /// Like FinishWorkflow and ReprocessCurrentStage, this throws if called during a wait, such
        /// as from a handler while WaitForUserAction runs; the exception message points to
        /// SetUserAction.
        /// </summary>
        protected MoveToStageProcessResult MoveToStage(TEngineStage engineStage)
        {
            EnsureNotWaitingForUserAction();
            return new MoveToStageProcessResult(engineStage);
        }

        protected FinishWorkflowProcessResult FinishWorkflow(TResult workflowResult)
        {
            EnsureNotWaitingForUserAction();
            return new FinishWorkflowProcessResult(workflowResult);
        }

        protected ReprocessCurrentStageProcessResult ReprocessCurrentStage()
        {
            EnsureNotWaitingForUserAction();
            return new ReprocessCurrentStageProcessResult();
        }

        protected void EnsureNotWaitingForUserAction()
        {
            if (IsWaitingForUserAction())
            {
                throw new InvalidOperationException("Must not be called when waiting for an user action. Maybe you are looking for SetUserAction ;-)");
            }
        }

        protected virtual void OnEngineStageChanged(TEngineStage newStage)
        {
        }

        protected abstract class ProcessResult
        {
        }

        protected sealed class MoveToStageProcessResult : ProcessResult
        {
            public MoveToStageProcessResult(TEngineStage nextEngineStage)
            {
                NextEngineStage = nextEngineStage;
            }

            public TEngineStage NextEngineStage { get; private set; }
        }

        protected sealed class FinishWorkflowProcessResult : ProcessResult
        {
            public FinishWorkflowProcessResult(TResult workflowResult)
            {
                WorkflowResult = workflowResult;
            }

            public TResult WorkflowResult { get; private set; }
        }

        protected sealed class ReprocessCurrentStageProcessResult : ProcessResult
        {
        }
    }
}
