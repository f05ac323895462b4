/*
 * Immutable payload for one action change: what kind of change happened (added, updated, removed
 * or restored) and the ids of the action and its session. Noah3ModuleSever raises it through
 * ActionNotify.
 */
using System;

namespace Norlebex.NoahIntegration.Module
{
    public class ActionNotifyEventArgs : EventArgs
    {
        public enum NotificationType
        {
            Added,
            Updated,
            Removed,
            Restored
        }

        private readonly NotificationType _type;
        private readonly int _actionId;
        private readonly int _sessionId;

        /// <summary>
        /// Values are stored as given without checks, so an id of 0 or a negative id is passed
        /// through unchanged.
        /// </summary>
        public ActionNotifyEventArgs(NotificationType type, int actionId, int sessionId)
        {
            _type = type;
            _actionId = actionId;
            _sessionId = sessionId;
        }

        public NotificationType Type
        {
            get { return _type; }
        }

        public int ActionId
        {
            get { return _actionId; }
        }

        public int SessionId
        {
            get { return _sessionId; }
        }
    }
}
