/*
 * Event data carrying the session envelopes added and removed in one change.
 */
namespace Norlebex.PhonemeTest.Domain.Session
{
    using System;
    using System.Collections.Generic;

    using Norlebex.Core;

    public class SessionEnvelopesChangedEventArgs : EventArgs
    {
        #region Fields

        private readonly IEnumerable<ISessionEnvelope> _added;
        private readonly IEnumerable<ISessionEnvelope> _removed;

        #endregion

        #region Constructors

        /// <summary>
        /// Both sequences go through Guard.ArgumentNotNull before being stored; the references are
        /// kept as given, not copied, so later edits to a passed collection show through Added and
        /// Removed.
        /// </summary>
        public SessionEnvelopesChangedEventArgs(IEnumerable<ISessionEnvelope> added, IEnumerable<ISessionEnvelope> removed)
        {
            Guard.ArgumentNotNull(added, "added");
            Guard.ArgumentNotNull(removed, "removed");

            _added = added;
            _removed = removed;
        }
 
        #endregion
        
        #region Properties

        public IEnumerable<ISessionEnvelope> Added
        {
            get { return _added; }
        }

        public IEnumerable<ISessionEnvelope> Removed
        {
            get { return _removed; }
        }

        #endregion
    }
}
