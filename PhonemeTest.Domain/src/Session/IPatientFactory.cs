/*
 * Creates patients and is wired to patient and session repositories through ConnectWith.
 */
namespace Norlebex.PhonemeTest.Domain.Session
{
    public interface IPatientFactory
    {
        IPatient CreateNew();

        void ConnectWith(IPatientRepository patientRepository, ISessionRepository sessionRepository);
    }
}
