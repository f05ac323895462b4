// Stand-in for the Client, Sessions, Session and SessionFilter objects of the Noah 3 host's
// ModuleServer COM server, kept in memory by NoahHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Interop.Telvara.ModuleServer
{
    public class Client
    {
        internal Client(int id, string firstName, string lastName, DateTime birthDate)
        {
            ID = id;
            CreateDate = DateTime.Now;
            FirstName = firstName;
            LastName = lastName;
            BirthDate = birthDate;
            Sessions = new Sessions();
        }

        public int ID { get; private set; }
        public DateTime CreateDate { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public DateTime BirthDate { get; private set; }
        public Sessions Sessions { get; private set; }
    }

    /// <summary>
    /// The client's sessions; their actions are enumerated through the shared Filter.
    /// </summary>
    public class Sessions : IEnumerable
    {
        private readonly List<Session> _sessions = new List<Session>();

        internal Sessions()
        {
            Filter = new SessionFilter();
        }

        public SessionFilter Filter { get; private set; }

        public IEnumerator GetEnumerator()
        {
            return _sessions.GetEnumerator();
        }

        internal void Add(Session session)
        {
            _sessions.Add(session);
        }

        /// <summary>
        /// 1-based, as the session indexes in Noah's notifications.
        /// </summary>
        internal int IndexOf(Session session)
        {
            return _sessions.IndexOf(session) + 1;
        }
    }

    public class Session
    {
        internal Session(int id, Sessions parent)
        {
            ID = id;
            Parent = parent;
            Actions = new Actions(this);
        }

        public int ID { get; private set; }
        public Actions Actions { get; private set; }
        internal Sessions Parent { get; private set; }
    }

    /// <summary>
    /// Narrows the actions of the sessions to one module and to the added data type codes.
    /// </summary>
    public class SessionFilter
    {
        internal SessionFilter()
        {
            DataTypes = new DataTypes();
        }

        public Module Module { get; set; }
        public DataTypes DataTypes { get; private set; }

        public void Reset()
        {
            Module = null;
            DataTypes = new DataTypes();
        }

        internal bool Matches(Action action)
        {
            return (Module == null || Module.ModuleID == action.ModuleID)
                   && (!DataTypes.Any() || DataTypes.Any(dataType => dataType.Code == action.DataType.Code));
        }
    }
}
