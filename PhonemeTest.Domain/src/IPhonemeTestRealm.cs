/*
 * Contract for the set of patients: Add and Remove change it, and PatientsChanged reports changes
 * with Added and Removed patient sequences.
 */
using System.Collections.Generic;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain
{
    public interface IPhonemeTestRealm
    {
        #region Properties

        IEnumerable<IPatient> Patients { get; }

        #endregion


        #region Events

        event System.EventHandler<PatientsChangedEventArgs> PatientsChanged;

        #endregion


        #region Methods

        void Add(IPatient patient);
        void Remove(IPatient patient);

        #endregion
    }
}
