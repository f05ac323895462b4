/*
 * A patient store with find-all, find by integer id, save and delete.
 */
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Session
{
    public interface IPatientRepository
    {
        IEnumerable<IPatient> FindAll();

        IPatient Find(int patientId);

        void Save(IPatient patient);

        void Delete(IPatient patient);
    }
}
