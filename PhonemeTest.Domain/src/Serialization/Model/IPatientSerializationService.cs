/*
 * Serializes patients to a file path or a Stream; each Deserialize overload also receives an
 * existing IPatient and returns one.
 */
using System.IO;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public interface IPatientSerializationService
    {
        void Serialize(IPatient patient, string filePath);
        IPatient Deserialize(IPatient patient, string filePath);
        void Serialize(IPatient patient, Stream stream);
        IPatient Deserialize(IPatient patient, Stream stream);
    }
}
