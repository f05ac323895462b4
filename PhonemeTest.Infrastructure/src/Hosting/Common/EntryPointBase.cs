/*
 * Base for the application's entry points: it records the dispatcher of the constructing thread as
 * the GUI dispatcher and signals a named cross-process event as soon as construction starts. It
 * also collects disposables and after-shutdown actions. Derived classes add resources through
 * ScheduleDisposeOnShutdown and dispose _multiDisposer when they shut down, which also runs the
 * queued after-shutdown actions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting.Common
{
    public abstract class EntryPointBase : IEntryPointControl
    {
        private const string EntryPointCreatedEventName = "PhonemeTest.EntryPointCreated";
        private const string FirstRenderedEventName = "PhonemeTest.FirstRendered";

        /// <summary>
        /// Holds everything scheduled for shutdown; disposing it releases all of these at once.
        /// </summary>
        protected readonly MultiDisposer _multiDisposer = new MultiDisposer();
        private readonly List<Action> _actionsAfterShutdown = new List<Action>();
        private readonly INamedManualResetEventFactory _interprocessFactory = new InterProcessEventFactory();

        protected EntryPointBase()
        {
            // Be sure this entrypoint is created on a GUI thread.
            GuiDispatcher = Dispatcher.CurrentDispatcher;

            // Because this virtual call runs from the base constructor, a derived override
            // executes before the derived constructor body.
            SignalApplicationEntryPointCreated();
            // The list is read only when the disposer runs, so actions added later through
            // ScheduleActionForExecuteAfterShutdown still run, in the order they were added.
            ScheduleDisposeOnShutdown(new DelegateDisposable(() => _actionsAfterShutdown.ForEach(action => action())));
        }

        protected Dispatcher GuiDispatcher { get; private set; }

        protected virtual void SignalApplicationFirstRendered()
        {
            TrySignalEvent(FirstRenderedEventName);
        }

        protected virtual void SignalApplicationEntryPointCreated()
        {
            TrySignalEvent(EntryPointCreatedEventName);
        }

        protected void ScheduleDisposeOnShutdown(IDisposable toDispose)
        {
            Guard.ArgumentNotNull(toDispose, "toDispose");
            _multiDisposer.Add(toDispose);
        }

        protected void TrySignalEvent(string eventName)
        {
            ManualResetEvent resetEvent;
            // The event is only opened, not created: if TryOpenEvent fails, nothing is signaled
            // and no error is raised.
            if (_interprocessFactory.TryOpenEvent(eventName, out resetEvent))
            {
                resetEvent.Set();
                resetEvent.Close();
            }
        }

        public void ScheduleActionForExecuteAfterShutdown(Action action)
        {
            Guard.ArgumentNotNull(action, "action");
            _actionsAfterShutdown.Add(action);
        }
    }
}
