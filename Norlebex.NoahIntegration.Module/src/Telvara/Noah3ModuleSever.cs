/*
 * Adapts the host module server to INoahModuleSever. The properties read the current patient,
 * session and manufacturers from _server on each call and wrap them. The private On handlers turn
 * server callbacks into ActionNotify and OnClosing events. The constructor fixes the module id and
 * calls Register before returning. ReleaseInterfaces frees COM references and logs any failure
 * instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Interop.Telvara.ModuleServer;
using Norlebex.Core;
using Norlebex.Core.Logging;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public partial class Noah3ModuleSever : INoahModuleSever
    {
        private readonly ILogService _logService;
        /// <summary>
        /// Packed module id: split as in ModuleId, 0x0500FA gives manufacturer 0x05 and local id
        /// 0xFA.
        /// </summary>
        private readonly int _moduleId;
        private ModuleServerClass _server;
        private Noah3Module _noahModule;
        private Noah3Action _currentAction;

        public Noah3ModuleSever([LogServiceName] ILogService logService)
        {
            _logService = logService;
            _moduleId = 0x0500FA;
            // Register runs last, after the log service and module id it may rely on have been
            // set.
            Register();
        }

        public event EventHandler<ActionNotifyEventArgs> ActionNotify;

        public INoahModule Self
        {
            get { return _noahModule; }
        }

        public event CancelEventHandler OnClosing;

        public IEnumerable<INoahManufacturer> Manufacturers
        {
            // Lazy: each enumeration reads the server collection again and wraps every entry in a
            // new Noah3Manufacturer.
            get { return _server.Manufacturers.Cast<Manufacturer>().Select(manufacturer => new Noah3Manufacturer(manufacturer)); }
        }

        public INoahPatient CurrentPatient
        {
            get
            {
                // Returns null when no client is current, instead of wrapping null.
                if (_server.CurrentClient == null)
                {
                    return null;
                }
                return new Noah3Patient(_server.CurrentClient);
            }
        }

        public INoahSession CurrentSession
        {
            // Unlike CurrentPatient, this property has no null check; the current session is
            // wrapped as it is.
            get { return new Noah3Session(_server.CurrentSession); }
        }

        public INoahAction CurrentAction
        {
            get
            {
                // Returns the stored wrapper field rather than asking the server on each call.
                return _currentAction;
            }
        }

        /// <summary>
        /// The four action handlers differ only in the notification type they raise. Session and
        /// action indexes are dropped, and only the ids are passed on through the Notify extension.
        /// </summary>
        private void OnActionRestoredId(int sessionIndex, int sessionId, int actionIndex, int actionId)
        {
            ActionNotify.Notify(this, new ActionNotifyEventArgs(ActionNotifyEventArgs.NotificationType.Restored, actionId, sessionId));
        }

        private void OnActionUpdatedId(int sessionIndex, int sessionId, int actionIndex, int actionId)
        {
            ActionNotify.Notify(this, new ActionNotifyEventArgs(ActionNotifyEventArgs.NotificationType.Updated, actionId, sessionId));
        }

        private void OnActionRemovedId(int sessionIndex, int sessionId, int actionIndex, int actionId)
        {
            ActionNotify.Notify(this, new ActionNotifyEventArgs(ActionNotifyEventArgs.NotificationType.Removed, actionId, sessionId));
        }

        private void OnActionAddedId(int sessionIndex, int sessionId, int actionIndex, int actionId)
        {
            ActionNotify.Notify(this, new ActionNotifyEventArgs(ActionNotifyEventArgs.NotificationType.Added, actionId, sessionId));
        }

        /// <summary>
        /// Answers the server's close query. If anything handles OnClosing, userinformed is set to
        /// 1, and a handler that sets Cancel makes result 0. With no handler, both ref values keep
        /// whatever the server passed in.
        /// </summary>
        private void OnSafeToClose(ref short result, ref short userinformed)
        {
            if (OnClosing != null)
            {
                var cancelEvent = new CancelEventArgs();
                OnClosing(this, cancelEvent);
                // Set before Cancel is checked, so a handled event always reports the user as
                // informed, whether or not closing was cancelled.
                userinformed = 1;
                if (cancelEvent.Cancel)
                {
                    result = 0;
                }
            }
        }

        private void ReleaseInterfaces(params object[] interfaces)
        {
            try
            {
                foreach (object o in interfaces)
                {
                    if (o != null)
                    {
                        // FinalReleaseComObject drops the wrapper's reference count to zero, so
                        // the object must not be used afterwards.
                        Marshal.FinalReleaseComObject(o);
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception is logged as fatal and swallowed. Because the loop sits inside the
                // try, objects after the failing one in the array are not released.
                _logService.Fatal("NoahDispatcher: Releasing of Noah interfaces failed", exc);
            }
        }
    }
}
