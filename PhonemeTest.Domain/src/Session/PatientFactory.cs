using System;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Domain.Session
{
    /// <summary>
    /// Factory to create new instances of type <see cref="Patient"/>.
    /// </summary>
    public class PatientFactory : IPatientFactory
    {
        private IPatientRepository _patientRepository;
        private ISessionRepository _sessionRepository;

        /// <summary>
        /// Creates a new instance of patient
        /// </summary>
        /// <returns>
        /// The new patient object
        /// </returns>
        public IPatient CreateNew()
        {
            // One timestamp is shared so the patient and its personal data get the same creation
            // date.
            var now = DateTime.Now;

            // The repositories are whatever ConnectWith last set; before any ConnectWith call they
            // are null and the Patient constructor rejects them.
            IPatient patient = new Patient(_patientRepository, _sessionRepository);
            patient.CreationDate = now;
            // Assigning PersonalData hooks its change events and recomputes validity, which stays
            // false until a last name is set.
            patient.PersonalData = new PersonalData { CreationDate = now };
            return patient;
        }

        /// <summary>
        /// Connects the factory with the specified repositories.
        /// </summary>
        /// <param name="patientRepository">The patient repository. Cannot be <see langword="null"/>.</param>
        /// <param name="sessionRepository">The selection set repository. Cannot be <see langword="null"/>.</param>
        public void ConnectWith(IPatientRepository patientRepository, ISessionRepository sessionRepository)
        {
            Guard.ArgumentNotNull(patientRepository, "patientRepository");
            Guard.ArgumentNotNull(sessionRepository, "sessionRepository");
            _patientRepository = patientRepository;
            _sessionRepository = sessionRepository;
        }
    }
}
