/*
 * Legacy XML patient serialization; Deserialize takes an existing IPatient along with the reader
 * and returns a patient.
 */
using System.Xml;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public interface IPatientLegacySerializationService
    {
        void Serialize(IPatient patient, XmlWriter xmlWriter);
        IPatient Deserialize(IPatient patient, XmlReader xmlReader);
    }
}
