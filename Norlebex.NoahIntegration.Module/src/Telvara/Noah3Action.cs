/*
 * Wraps a COM action object as an INoahAction. Each property is read live from the wrapped object
 * rather than cached. Related objects (parent collection, module, data type, referenced actions)
 * are returned as new wrapper instances on every access. The wrapped object can be swapped through
 * Action, which Noah3Actions.AddAction uses after adding the action to a session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Interop.Telvara.ModuleServer;
using Action = Interop.Telvara.ModuleServer.Action;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3Action : INoahAction
    {
        #region ErrorCode enum

        private enum ErrorCode
        {
            /// <summary>
            /// Compared against COMException.ErrorCode, which is a signed int, hence the negative
            /// value.
            /// </summary>
            Unexpected = -2147418113
        }

        #endregion

        private Action _action;

        public Noah3Action(Action action)
        {
            _action = action;
        }

        public INoahActions Parent
        {
            // Takes the action's parent's parent as a Session and returns a new Noah3Actions over
            // it each time. The cast throws InvalidCastException if that object is not a Session.
            get { return new Noah3Actions((Session)_action.Parent.Parent); }
        }

        public int Id
        {
            get { return _action.ID; }
        }

        public INoahModule Module
        {
            get 
            { 
                Interop.Telvara.ModuleServer.Module internalModule;
                try
                {
                    // Reading Module can raise a COM error. Only the Unexpected code is turned
                    // into a null result, and any other COM error is rethrown by the bare throw
                    // with its stack trace kept.
                    internalModule = _action.Module;
                }
                catch (COMException e)
                {
                    if (e.ErrorCode == (int)ErrorCode.Unexpected)
                    {
                        return null;
                    }
                    throw;
                }
                return new Noah3Module(internalModule);
            }
        }

        public int ModuleId
        {
            get { return _action.ModuleID; }
        }

        public INoahDataType DataType
        {
            get { return new Noah3DataType(_action.DataType); }
        }

        public DateTime CreateDate
        {
            get { return _action.CreateDate; }
        }

        public DateTime LastModifiedDate
        {
            get { return _action.LastModifiedDate; }
        }

        public string UserInitials
        {
            get { return _action.UserInitials; }
        }

        public DateTime ActionGroup
        {
            get { return _action.ActionGroup; }
        }

        public IEnumerable<INoahAction> ReferencedActions
        {
            get
            {
                // The sequence is lazy: each enumeration reads the COM collection again and wraps
                // every element in a new Noah3Action.
                return _action.ReferencedActions.Cast<Action>().Select(action => new Noah3Action(action));
            }
        }

        public void AddReferencedAction(INoahAction action)
        {
            // Only a Noah3Action can be referenced; the Caster throws ArgumentException for any
            // other INoahAction implementation.
            _action.ReferencedActions.Add(Telvara.Cast(action).To<Noah3Action>().Action);
        }

        public string Description
        {
            get
            {
                return _action.Description;
            }
            set
            {
                // Values longer than MaxCharactersOfDescription are cut to that length: with the
                // default 63, a 70-character description keeps its first 63 characters. A null
                // value is not accepted, because reading its Length throws.
                if (value.Length > NoahActionExtensions.MaxCharactersOfDescription)
                {
                    _action.Description = value.Substring(0, NoahActionExtensions.MaxCharactersOfDescription);
                } else {
                    _action.Description = value;
                }
            }
        }

        public byte[] PublicData
        {
            // Returns null when the server reports DBNull, and also when the stored value is not a
            // byte array.
            get { return ConvertData(_action.PublicData); }
            set { _action.PublicData = value; }
        }

        public byte[] PrivateData
        {
            get { return ConvertData(_action.PrivateData); }
            set { _action.PrivateData = value; }
        }

        /// <summary>
        /// Exposes the raw COM object to the other Telvara wrappers. The setter lets
        /// Noah3Actions.AddAction rebind this wrapper to the object held by the session.
        /// </summary>
        public Action Action 
        {
            get { return _action; }
            set { _action = value; }
        }

        /// <summary>
        /// Convert.IsDBNull catches a database null; the as-cast then turns any other value that is
        /// not a byte[], including null, into null.
        /// </summary>
        private static byte[] ConvertData(object data)
        {
            if (Convert.IsDBNull(data))
            {
                return null;
            }
            return data as byte[];
        }
    }
}
