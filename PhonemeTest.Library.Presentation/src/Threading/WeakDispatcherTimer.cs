/*
 * Shares one WPF DispatcherTimer among many tick handlers and holds each handler only through a
 * WeakReference, so registering a handler does not keep it alive. RegisterCallback wraps the
 * handler in a WeakDispatcherTimerContext, adds it to the list and starts the timer. On each tick,
 * OnTimerTick asks every context to run its handler. Contexts whose handler has been collected are
 * dropped after the loop, and the timer stops when no live context wants execution. Setting
 * IsCallbackExecutionRequired back to true restarts the timer through EnsureTimerRunning.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Norlebex.Core;


namespace Norlebex.PhonemeTest.Library.Presentation.Threading
{
    public class WeakDispatcherTimer
    {
        private readonly DispatcherTimer _dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// The list holds the contexts strongly; only the handlers inside them are weak.
        /// </summary>
        private readonly List<WeakDispatcherTimerContext> _callbacks = new List<WeakDispatcherTimerContext>();
        

        public WeakDispatcherTimer(TimeSpan interval)
        {
            _dispatcherTimer.Interval = interval;
            _dispatcherTimer.Tick += OnTimerTick;
        }


        public WeakDispatcherTimerContext RegisterCallback(IWeakDispatcherTimerCallbackHandler tickCallback)
        {
            var callbackContext = new WeakDispatcherTimerContext(this, tickCallback);
            _callbacks.Add(callbackContext);
            EnsureTimerRunning();

            return callbackContext;
        } 


        private void OnTimerTick(object sender, EventArgs e)
        {
            // This list is created lazily, so a tick with no collected handlers allocates nothing.
            List<WeakDispatcherTimerContext> deadCallbacks = null;
            var anyRequested = false;

            foreach (var callback in _callbacks)
            {
                bool isDead;
                // The OR accumulates over all contexts, so a single context returning true keeps
                // the timer running.
                anyRequested |= callback.HandleParentTimerTick(out isDead);

                if (isDead)
                {
                    if (deadCallbacks == null)
                    {
                        deadCallbacks = new List<WeakDispatcherTimerContext>();
                    }

                    // Dead contexts are gathered here and removed after the loop, because removing
                    // from _callbacks while the foreach enumerates it would throw.
                    deadCallbacks.Add(callback);
                }
            }

            //If no one needs the Timer its not necessary to let him run any more
            if (!anyRequested)
            {
                // A stopped timer starts again on the next RegisterCallback or when a context sets
                // IsCallbackExecutionRequired to true.
                _dispatcherTimer.Stop();
            }

            if (deadCallbacks != null)
            {
                deadCallbacks.ForEach(reference => _callbacks.Remove(reference));
            }
        }


        internal bool IsTimerRunning
        {
            get
            {
                return _dispatcherTimer.IsEnabled;
            }
        }


        internal void EnsureTimerRunning()
        {
            if (!IsTimerRunning)
            {
                _dispatcherTimer.Start();
            }
        }
    }


    public class WeakDispatcherTimerContext
    {
        private readonly WeakReference _callbackReference;
        private readonly WeakDispatcherTimer _parentTimer;
        /// <summary>
        /// This starts as true, so a newly registered handler runs on the next tick.
        /// </summary>
        private bool _isCallbackExecutionRequired = true;


        internal WeakDispatcherTimerContext(WeakDispatcherTimer parentTimer, IWeakDispatcherTimerCallbackHandler callback)
        {
            _parentTimer = Guard.ArgumentNotNull(parentTimer, "parentTimer");
            Guard.ArgumentNotNull(callback, "callback");
            _callbackReference = new WeakReference(callback);
        }


        public bool IsCallbackExecutionRequired
        {
            get
            {
                return _isCallbackExecutionRequired;
            }
            set
            {
                _isCallbackExecutionRequired = value;

                //Enable timer if a callback expects to run again
                if (_isCallbackExecutionRequired)
                {
                    _parentTimer.EnsureTimerRunning();
                }
            }
        }


        internal bool HandleParentTimerTick(out bool isDead)
        {
            // Reading Target once into a local keeps the handler reachable for the rest of this
            // call.
            var callback = _callbackReference.Target as IWeakDispatcherTimerCallbackHandler;

            if (callback == null)
            {
                isDead = true;
                // A dead context counts as not requesting the timer, so a list holding only dead
                // contexts stops it.
                return false;
            }

            isDead = false;

            if (_isCallbackExecutionRequired)
            {
                callback.OnTick();
                return true;
            }

            // The handler is alive but paused. The context stays registered and resumes when
            // IsCallbackExecutionRequired is set to true.
            return false;
        }
    }
}
