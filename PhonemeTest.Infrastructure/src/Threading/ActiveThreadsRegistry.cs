/*
 * Keeps the list of controllers for running threads and stops them all at shutdown. Registration
 * and unregistration happen under one lock. StopAllActiveThreads may run once: it removes
 * controllers from the end of the list one at a time and calls StopActiveThread outside the lock,
 * so other threads can register or unregister while a controller stops. The registry logs through
 * a narrow nested interface of three methods, which ActiveThreadsRegistryLogService implements by
 * forwarding to the full logging service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.Infrastructure.Config;

namespace Norlebex.PhonemeTest.Infrastructure.Threading
{
    public class ActiveThreadsRegistry : IActiveThreadsRegistry
    {
        /// <summary>
        /// Holds only the three logging calls this class makes.
        /// </summary>
        public interface ILogService
        {
            void Info(object message);
            void DebugFormat(string format, params object[] args);
            void Fatal(object message, Exception t);
        }

        private readonly ILogService _logService;
        /// <summary>
        /// _shutdownInitiated blocks a second stop call. _shutdownFinished is set once the list is
        /// found empty, and from then on it blocks registration. Between the two, new registrations
        /// are still accepted and the running loop will stop them.
        /// </summary>
        private bool _shutdownInitiated;
        private bool _shutdownFinished;
        private readonly List<IActiveThreadController> _activeThreadControllers = new List<IActiveThreadController>();
        private readonly object _lock = new object();

        public ActiveThreadsRegistry(ILogService logService)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        public void RegisterController(IActiveThreadController activeThreadController)
        {
            Guard.ArgumentNotNull(activeThreadController, "activeThreadController");

            lock (_lock)
            {
                if (_shutdownFinished)
                {
                    throw new InvalidOperationException("cannot register new controllers after shutdown");
                }

                _logService.DebugFormat("Register thread controller {0}", ToNonEmptyId(activeThreadController));

                // Contains uses the controller's Equals, so a controller equal to a registered one
                // is rejected. The debug line above is still logged for the rejected attempt.
                if (_activeThreadControllers.Contains(activeThreadController))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,"Thread controller {0} already registered",
                                                                      ToNonEmptyId(activeThreadController)));
                }

                _activeThreadControllers.Add(activeThreadController);
            }
        }

        public void UnregisterController(IActiveThreadController activeThreadController)
        {
            Guard.ArgumentNotNull(activeThreadController, "activeThreadController");

            lock (_lock)
            {
                // Unregistering an unknown controller does nothing, so controllers already removed
                // by StopAllActiveThreads can unregister without error.
                if (!_activeThreadControllers.Contains(activeThreadController))
                {
                    return;
                }

                _logService.DebugFormat("Unregister thread controller {0}",
                                        ToNonEmptyId(activeThreadController));

                _activeThreadControllers.Remove(activeThreadController);
            }
        }

        public void StopAllActiveThreads()
        {
            lock (_lock)
            {
                if (_shutdownInitiated)
                {
                    throw new InvalidOperationException("Shutdown only once allowed");
                }
                _shutdownInitiated = true;
            }

            _logService.Info("Going to stop all active threads");
            do
            {
                IActiveThreadController threadController;
                lock (_lock)
                {
                    if (_activeThreadControllers.Count == 0)
                    {
                        _shutdownFinished = true;
                        _logService.Info("All active threads stopped");
                        return;
                    }

                    // Taking the last element stops controllers in reverse order of registration:
                    // A, B, C registered are stopped as C, B, A.
                    int lastIndex = _activeThreadControllers.Count - 1;
                    threadController = _activeThreadControllers[lastIndex];
                    // The controller is removed before it is stopped, so its own Unregister call
                    // finds nothing and returns.
                    _activeThreadControllers.RemoveAt(lastIndex);
                }

                _logService.DebugFormat("Stop active thread of controller {0}",
                                        ToNonEmptyId(threadController));
                // A failing controller is logged as fatal and the loop goes on with the rest; the
                // exception is not rethrown.
                try
                {
                    threadController.StopActiveThread();
                }
                catch (Exception t)
                {
                    _logService.Fatal(Format.Invariant("Failed to stop active thread of controller {0}",
                                         ToNonEmptyId(threadController)), t);
                }
            } while (true);
        }

        /// <summary>
        /// Falls back to ToString() when Id is null or empty, so log lines name the controller even
        /// without an Id.
        /// </summary>
        private static string ToNonEmptyId(IActiveThreadController activeThreadController)
        {
            string controllerId = activeThreadController.Id;
            if (string.IsNullOrEmpty(controllerId))
            {
                controllerId = activeThreadController.ToString();
            }
            return controllerId;
        }
    }

    public class ActiveThreadsRegistryLogService : ActiveThreadsRegistry.ILogService
    {
        /// <summary>
        /// Outside the registry class, ILogService names the Core.Logging interface, not the nested
        /// one, and every call is forwarded to it unchanged.
        /// </summary>
        private readonly ILogService _logService;

        public ActiveThreadsRegistryLogService(ILogService logService)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        public void DebugFormat(string format, params object[] args)
        {
            _logService.DebugFormat(format, args);
        }

        public void Info(object message)
        {
            _logService.Info(message);
        }

        public void Fatal(object message, Exception t)
        {
            _logService.Fatal(message, t);
        }
    }
}
