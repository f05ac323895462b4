// Stand-in for the ModuleServer coclass of the Noah 3 host's COM server: a module connects
// through it to the in-memory NoahHost and reads the current client, session and action from it.
// Like Noah's, the server is a COM object (ComServerObject).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Interop.Telvara.ModuleServer
{
    public class ModuleServerClass : ComServerObject
    {
        private const int NotInstalled = unchecked((int)0x80004005);

        static ModuleServerClass()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(aggregator => Marshal.GetIUnknownForObject(new object()));
        }

        public event ActionIDEventHandler ActionAddedID;
        public event ActionIDEventHandler ActionRemovedID;
        public event ActionIDEventHandler ActionUpdatedID;
        // Noah raises this when a deleted action is restored; the stand-in has no restore.
        public event ActionIDEventHandler ActionRestoredID;
        public event SafeToCloseEventHandler SafeToClose;

        /// <summary>
        /// The connected module; null before Connect.
        /// </summary>
        public Module Module { get; private set; }

        public IEnumerable<Manufacturer> Manufacturers
        {
            get { return NoahHost.Manufacturers.ToArray(); }
        }

        public Client CurrentClient
        {
            get { return NoahHost.CurrentClient; }
        }

        public Session CurrentSession
        {
            get { return NoahHost.CurrentSession; }
        }

        /// <summary>
        /// The action Noah launched the module with; null when it was started without one.
        /// </summary>
        public Action CurrentAction
        {
            get { return NoahHost.CurrentAction; }
        }

        /// <summary>
        /// Only a module installed in Noah can connect.
        /// </summary>
        public void Connect(int moduleID)
        {
            Module module = NoahHost.Modules.FirstOrDefault(m => m.ModuleID == moduleID);
            if (module == null)
            {
                throw new COMException("Module " + moduleID + " is not installed", NotInstalled);
            }
            Module = module;
            NoahHost.Connect(this);
        }

        internal void RaiseActionChange(ActionChange change, int sessionIndex, int sessionId, int actionIndex, int actionId)
        {
            ActionIDEventHandler handler = change == ActionChange.Added ? ActionAddedID
                : change == ActionChange.Removed ? ActionRemovedID : ActionUpdatedID;
            if (handler != null)
            {
                handler(sessionIndex, sessionId, actionIndex, actionId);
            }
        }

        internal void RaiseSafeToClose(ref short result, ref short userInformed)
        {
            if (SafeToClose != null)
            {
                SafeToClose(ref result, ref userInformed);
            }
        }
    }
}
