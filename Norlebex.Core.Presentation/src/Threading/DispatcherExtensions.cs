/*
 * Provides helpers that queue actions on an IDispatcher at the priority matching a DispatchReason.
 * One variant skips the action if a sender value has changed, and another merges repeated requests
 * into one pending call. DoEvents lets queued dispatcher work run before the caller continues.
 */
using System;
using System.Windows.Threading;
using JetBrains.Annotations;

namespace Norlebex.Core.Presentation.Threading
{
    public static class DispatcherExtensions
    {
        public static void DispatchAction([NotNull] this IDispatcher dispatcher,
            DispatchReason dispatchReason, [NotNull] Action action)
        {
            Guard.ArgumentNotNull(dispatcher, "dispatcher");

            dispatcher.BeginInvoke(action, dispatchReason.ToPriority());
        }

        public static void DispatchAction([NotNull] this IDispatcher dispatcher,
            DispatchReason dispatchReason, [NotNull] Action action, [NotNull] Func<object> senderCallback)
        {
            Guard.ArgumentNotNull(dispatcher, "dispatcher");

            // senderCallback is read once now and passed in as the argument, then read again when
            // the delegate runs.
            dispatcher.BeginInvoke(
                new Action<object>(delegate(object originalSender)
                    {
                        // Compares object references, so the action runs only if the callback
                        // still returns the very same instance it returned at queue time.
                        if (originalSender == senderCallback())
                            action();
                    }), dispatchReason.ToPriority(), senderCallback());
        }

        /// <summary>
        /// This method offers a dispatch method that <b>guarantees that the action will be performed only once</b> even if the
        /// DispatchAction methods is called multiple times until the dispatcher processes the action.
        /// </summary>
        public static void DispatchActionOnce([NotNull] this IDispatcher dispatcher,
            [NotNull] DispatchRecord dispatchRecord, DispatchReason dispatchReason, [NotNull] Action action)
        {
            // The dispatcher argument is not checked here; a null one fails at BeginInvoke with a
            // NullReferenceException.
            Guard.ArgumentNotNull(dispatchRecord, "dispatchRecord");
            
            // Only the call that flips the record from not recorded to recorded queues a delegate.
            // Calls made before that delegate runs return without queueing anything.
            if (dispatchRecord.RegisterRequiredDispatch())
            {
                dispatcher.BeginInvoke(new Action(delegate
                {
                    // The flag is reset before the action runs, so a request made while the action
                    // executes queues a fresh call instead of being lost.
                    dispatchRecord.ResetDispatchRequiredFlag();
                    action();
                }), dispatchReason.ToPriority());
            }
        }

        public static void DoEvents([NotNull] this IDispatcher dispatcher, DispatcherPriority minimalDispatcherPriority, TimeSpan maxDuration)
        {
            Guard.ArgumentNotNull(dispatcher, "dispatcher");

            // Invoking an empty action synchronously at minimalDispatcherPriority makes the
            // dispatcher first process queued items of higher priority, for at most maxDuration.
            dispatcher.Invoke(new Action(EmptyAction), maxDuration, minimalDispatcherPriority);
        }

        public static void DoEvents([NotNull] this IDispatcher dispatcher)
        {
            // Uses Background priority and a limit of one second.
            DoEvents(dispatcher, DispatcherPriority.Background, TimeSpan.FromSeconds(1));
        }

        private static void EmptyAction()
        {
            // just an empty method
        }
    }
}
