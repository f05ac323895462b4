/*
 * Base for a stage-driven state machine in which a derived engine implements ProcessCurrentStage.
 * For the current stage, that method registers the user actions it allows and what each one does,
 * either a callback or a jump to another stage. Run stores the completion callback, sets the
 * initial stage and processes it. GoToStage changes the stage, raising CurrentStageChanged, then
 * drops the previous stage's actions and processes the new one. PerformUserAction dispatches to a
 * registered action, and FinishEngine hands the result to the completion callback.
 */
using System;
using System.Collections.Generic;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.ApplicationServices.InlineWizard
{
    public abstract class InlineEngineBase<TEngineStage, TUserAction> : IInlineEngine<TEngineStage> where TEngineStage : struct where TUserAction : struct
    {
        private readonly Dictionary<TUserAction, Action> _userActionCallbacks = new Dictionary<TUserAction, Action>();

        private TEngineStage _currentStage;
        private EventHandler<Norlebex.Core.EventArgs<TEngineStage>> _currentStageChanged;
        private Action<InlineEngineResult> _engineCompletedCallback;

        public event EventHandler<Norlebex.Core.EventArgs<TEngineStage>> CurrentStageChanged
        {
            add
            {
                _currentStageChanged += value;
            }
            remove
            {
                _currentStageChanged -= value;
            }
        }

        public TEngineStage CurrentStage
        {
            get { return _currentStage; }
            private set { _currentStageChanged.ChangeAndNotify(ref _currentStage, value, this, new Norlebex.Core.EventArgs<TEngineStage>(value)); }
        }

        public void GoToStage(TEngineStage engineStage)
        {
            CurrentStage = engineStage;
            // Without clearing, the previous stage's actions would stay callable, and
            // re-registering the same action in the new stage would make Dictionary.Add throw.
            _userActionCallbacks.Clear();
            ProcessCurrentStage();
        }

        public void Run(Action<InlineEngineResult> engineCompletedCallback, TEngineStage initialEngineStage = default(TEngineStage))
        {
            _engineCompletedCallback = engineCompletedCallback;
            // Run writes the field and calls Notify directly instead of going through the property
            // setter.
            _currentStage = initialEngineStage;
            _currentStageChanged.Notify(this, new Norlebex.Core.EventArgs<TEngineStage>(initialEngineStage));

            _userActionCallbacks.Clear();
            ProcessCurrentStage();
        }

        protected void FinishEngine(InlineEngineResult result)
        {
            // Requires Run to have stored a callback first; otherwise the field is null and the
            // call fails.
            _engineCompletedCallback(result);
        }

        protected void ThrowInvalidStage()
        {
            throw new InvalidOperationException(Format.Invariant("Stage {0} not implemented", CurrentStage));
        }

        protected void RegisterUserActionCallback(TUserAction userAction, Action callback)
        {
            // Each action may be registered once per stage; a duplicate makes Dictionary.Add throw
            // ArgumentException.
            _userActionCallbacks.Add(userAction, callback);
        }

        protected void RegisterUserActionCallback(TUserAction userAction, TEngineStage engineStage)
        {
            // The lambda captures the target stage, so invoking the action later runs GoToStage
            // with it.
            _userActionCallbacks.Add(userAction, () => GoToStage(engineStage));
        }

        protected void PerformUserAction(TUserAction userAction)
        {
            Action callback;
            if (!_userActionCallbacks.TryGetValue(userAction, out callback))
            {
                // ThrowInvalidAction always throws, so callback is never invoked when the lookup
                // failed.
                ThrowInvalidAction(userAction);
            }

            callback();
        }

        private void ThrowInvalidAction(TUserAction userAction)
        {
            throw new InvalidOperationException(Format.Invariant("Action {0} not allowed in stage {1}", userAction, CurrentStage));
        }

        protected abstract void ProcessCurrentStage();
    }
}
