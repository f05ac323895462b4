using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement
{
    /// <summary>
    /// The selected patient and session values
    /// </summary>
    public class PatientSessionSelection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatientSessionSelection"/> class.
        /// </summary>
        /// <param name="patient">The patient.</param>
        /// <param name="sessionEnvelope">The session.</param>
        public PatientSessionSelection(IPatient patient, ISessionEnvelope sessionEnvelope)
        {
            // Plain holder with no null checks; either value may be null.
            Patient = patient;
            SessionEnvelope = sessionEnvelope;
        }

        /// <summary>
        /// Gets the patient.
        /// </summary>
        public IPatient Patient { get; private set; }

        /// <summary>
        /// Gets the session.
        /// </summary>
        public ISessionEnvelope SessionEnvelope { get; private set; }
    }
}
