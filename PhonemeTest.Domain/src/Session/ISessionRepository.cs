/*
 * Stores session envelopes per patient id with save, final save and delete.
 */
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Session
{
    public interface ISessionRepository
    {
        IEnumerable<ISessionEnvelope> FindAll(int patientId);

        void Save(ISessionEnvelope sessionEnvelope, int patientId);

        void FinalSave(ISessionEnvelope sessionEnvelope, int patientId);

        void Delete(ISessionEnvelope sessionEnvelope);

        /// <summary>
        /// Find takes an envelope id but returns the ISession, not the envelope.
        /// </summary>
        ISession Find(int sessionEnvelopeId);
    }
}
