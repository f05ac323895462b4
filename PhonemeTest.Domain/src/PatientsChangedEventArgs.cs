/*
 * Event data carrying the patients added and removed in one change.
 */
using System;
using System.Collections.Generic;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain
{
    public class PatientsChangedEventArgs : EventArgs
    {
        #region Fields

        private readonly IEnumerable<IPatient> _added;
        private readonly IEnumerable<IPatient> _removed;

        #endregion

        #region Constructors

        /// <summary>
        /// Both sequences go through Guard.ArgumentNotNull; the references are kept as given, not
        /// copied, so later edits to a passed collection show through Added and Removed.
        /// </summary>
        public PatientsChangedEventArgs(IEnumerable<IPatient> added, IEnumerable<IPatient> removed)
        {
            Guard.ArgumentNotNull(added, "added");
            Guard.ArgumentNotNull(removed, "removed");


            _added = added;
            _removed = removed;
        }
 
        #endregion
        
        #region Properties

        public IEnumerable<IPatient> Added
        {
            get { return _added; }
        }

        public IEnumerable<IPatient> Removed
        {
            get { return _removed; }
        }

        #endregion
    }
}
