// Stand-in for the running Noah 3 host program (the patient system behind the ModuleServer COM
// server), which can't be had here: it keeps the installed modules, manufacturers, clients, their
// sessions and actions in memory, and tells the connected module servers of action changes.
using System;
using System.Collections.Generic;

namespace Interop.Telvara.ModuleServer
{
    public delegate void ActionIDEventHandler(int SessionIndex, int SessionID, int ActionIndex, int ActionID);

    public delegate void SafeToCloseEventHandler(ref short Result, ref short UserInformed);

    internal enum ActionChange
    {
        Added,
        Removed,
        Updated
    }

    public static class NoahHost
    {
        private static readonly List<Client> Clients = new List<Client>();
        private static readonly List<ModuleServerClass> ConnectedServers = new List<ModuleServerClass>();
        private static int _lastId;

        public static readonly List<Module> Modules = new List<Module>();
        public static readonly List<Manufacturer> Manufacturers = new List<Manufacturer>();

        public static Client CurrentClient { get; set; }
        public static Session CurrentSession { get; set; }
        public static Action CurrentAction { get; set; }
        public static string UserInitials { get; set; }

        public static Client AddClient(string firstName, string lastName, DateTime birthDate)
        {
            var client = new Client(NextId(), firstName, lastName, birthDate);
            Clients.Add(client);
            return client;
        }

        public static Session AddSession(Client client)
        {
            var session = new Session(NextId(), client.Sessions);
            client.Sessions.Add(session);
            return session;
        }

        /// <summary>
        /// Asks every connected module whether Noah may close; false when one of them vetoes.
        /// </summary>
        public static bool SafeToClose()
        {
            foreach (ModuleServerClass server in ConnectedServers.ToArray())
            {
                short result = 1;
                short userInformed = 0;
                server.RaiseSafeToClose(ref result, ref userInformed);
                if (result == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Forgets all data and connections, as a fresh start of Noah.
        /// </summary>
        public static void Reset()
        {
            Clients.Clear();
            ConnectedServers.Clear();
            Modules.Clear();
            Manufacturers.Clear();
            CurrentClient = null;
            CurrentSession = null;
            CurrentAction = null;
        }

        internal static int NextId()
        {
            return ++_lastId;
        }

        internal static int ConnectedModuleId
        {
            get { return ConnectedServers.Count == 0 ? 0 : ConnectedServers[ConnectedServers.Count - 1].Module.ModuleID; }
        }

        internal static void Connect(ModuleServerClass server)
        {
            ConnectedServers.Add(server);
        }

        internal static void Notify(ActionChange change, Session session, int actionIndex, int actionId)
        {
            int sessionIndex = session.Parent.IndexOf(session);
            foreach (ModuleServerClass server in ConnectedServers.ToArray())
            {
                server.RaiseActionChange(change, sessionIndex, session.ID, actionIndex, actionId);
            }
        }
    }
}
