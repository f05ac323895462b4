// Stand-in for the Action, ActionClass, Actions and ReferencedActions objects of the Noah 3 host's
// ModuleServer COM server: actions (records) of a session, kept in memory by NoahHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Interop.Telvara.ModuleServer
{
    public interface IAction
    {
        /// <summary>
        /// 1-based position in the session's actions; 0 once removed.
        /// </summary>
        int Index { get; }
        Actions Parent { get; }
        int ID { get; }
        Module Module { get; }
        int ModuleID { get; }
        DataType DataType { get; }
        DateTime CreateDate { get; }
        DateTime LastModifiedDate { get; }
        DateTime ActionGroup { get; set; }
        string UserInitials { get; }
        string Description { get; set; }
        object PublicData { get; set; }
        object PrivateData { get; set; }
        ReferencedActions ReferencedActions { get; }
    }

    public interface Action : IAction
    {
    }

    /// <summary>
    /// A new action is stored once added to a session's Actions; changes to a stored action are
    /// reported to the connected modules.
    /// </summary>
    public class ActionClass : Action
    {
        private const int Unexpected = unchecked((int)0x8000FFFF);

        private DateTime _actionGroup;
        private string _description;
        private object _publicData = DBNull.Value;
        private object _privateData = DBNull.Value;

        public ActionClass()
        {
            DataType = new DataTypeClass();
            ReferencedActions = new ReferencedActions();
        }

        public int Index
        {
            get { return Parent == null ? 0 : Parent.IndexOf(this); }
        }

        public Actions Parent { get; internal set; }
        public int ID { get; internal set; }

        /// <summary>
        /// Set for actions made by another module than the connected one.
        /// </summary>
        public int ModuleID { get; set; }

        public DataType DataType { get; private set; }
        public DateTime CreateDate { get; internal set; }
        public DateTime LastModifiedDate { get; internal set; }
        public string UserInitials { get; internal set; }
        public ReferencedActions ReferencedActions { get; private set; }

        /// <summary>
        /// Noah fails with E_UNEXPECTED when the module that made the action is not installed.
        /// </summary>
        public Module Module
        {
            get
            {
                Module module = NoahHost.Modules.FirstOrDefault(m => m.ModuleID == ModuleID);
                if (module == null)
                {
                    throw new COMException("Module not installed", Unexpected);
                }
                return module;
            }
        }

        public DateTime ActionGroup
        {
            get { return _actionGroup; }
            set { _actionGroup = value; Changed(); }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; Changed(); }
        }

        public object PublicData
        {
            get { return _publicData; }
            set { _publicData = value; Changed(); }
        }

        public object PrivateData
        {
            get { return _privateData; }
            set { _privateData = value; Changed(); }
        }

        private void Changed()
        {
            if (Index > 0)
            {
                LastModifiedDate = DateTime.Now;
                NoahHost.Notify(ActionChange.Updated, (Session)Parent.Parent, Index, ID);
            }
        }
    }

    /// <summary>
    /// A session's actions, 1-based; enumeration honours the Filter of the client's Sessions.
    /// </summary>
    public class Actions : IEnumerable
    {
        private readonly List<Action> _actions = new List<Action>();
        private readonly Session _session;

        internal Actions(Session session)
        {
            _session = session;
        }

        public object Parent
        {
            get { return _session; }
        }

        public int Count
        {
            get { return _actions.Count; }
        }

        public Action this[int index]
        {
            get { return _actions[index - 1]; }
        }

        /// <summary>
        /// Stores the action: it gets its id, dates, the user's initials and, unless set, the
        /// connected module's id.
        /// </summary>
        public void Add(Action action)
        {
            var stored = (ActionClass)action;
            stored.ID = NoahHost.NextId();
            stored.CreateDate = stored.LastModifiedDate = DateTime.Now;
            stored.UserInitials = NoahHost.UserInitials;
            if (stored.ModuleID == 0)
            {
                stored.ModuleID = NoahHost.ConnectedModuleId;
            }
            stored.Parent = this;
            _actions.Add(stored);
            NoahHost.Notify(ActionChange.Added, _session, _actions.Count, stored.ID);
        }

        public void Remove(int index)
        {
            Action action = this[index];
            _actions.RemoveAt(index - 1);
            NoahHost.Notify(ActionChange.Removed, _session, index, action.ID);
        }

        public IEnumerator GetEnumerator()
        {
            SessionFilter filter = _session.Parent.Filter;
            return _actions.Where(filter.Matches).ToList().GetEnumerator();
        }

        internal int IndexOf(Action action)
        {
            return _actions.IndexOf(action) + 1;
        }
    }

    public class ReferencedActions : IEnumerable
    {
        private readonly List<Action> _actions = new List<Action>();

        public void Add(Action action)
        {
            _actions.Add(action);
        }

        public IEnumerator GetEnumerator()
        {
            return _actions.GetEnumerator();
        }
    }
}
