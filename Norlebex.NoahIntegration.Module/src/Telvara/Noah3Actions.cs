/*
 * Presents a COM session's action list as INoahActions. Enumeration wraps each element in a new
 * Noah3Action. Adding and removing first unwrap the Noah3Action to reach its COM object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Interop.Telvara.ModuleServer;
using Norlebex.Core;
using Action = Interop.Telvara.ModuleServer.Action;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3Actions : INoahActions
    {
        private readonly Session _session;

        public Noah3Actions(Session session)
        {
            _session = session;
        }

        public IEnumerator<INoahAction> GetEnumerator()
        {
            return _session.Actions.Cast<Action>().Select(action => new Noah3Action(action)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void AddAction(INoahAction action)
        {
            // Only an action wrapped by Noah3Action is accepted; the Caster throws
            // ArgumentException for anything else.
            Noah3Action internalNoahAction = Telvara.Cast(action).To<Noah3Action>();
            
            int countBeforeAdd = _session.Actions.Count;
            _session.Actions.Add(internalNoahAction.Action);
            int countAfterAdd = _session.Actions.Count;
            
            // Anything other than exactly one more action after Add is treated as a failed add and
            // throws InvalidOperationException with both counts.
            if (countAfterAdd != countBeforeAdd + 1)
            {
                throw new InvalidOperationException(Format.Invariant("Problem adding new noah action countBeforeAdd {0} countAfterAdd {1}", countBeforeAdd, countAfterAdd));
            }
            
            // Reads the item at index countAfterAdd (for example 5 after adding to 4 actions) and
            // rebinds the wrapper to it, so the wrapper now holds the object returned by the
            // session collection rather than the one it was created with.
            internalNoahAction.Action = _session.Actions[countAfterAdd];
        }

        public void RemoveAction(INoahAction action)
        {
            IAction internalAction = Telvara.Cast(action).To<Noah3Action>().Action;
            // Removal uses the Index reported by the COM action, not the object reference.
            _session.Actions.Remove(internalAction.Index);
        }
    }
}
