/*
 * Serializes sessions to and from a file path or a Stream, with matching Serialize and Deserialize
 * overloads.
 */
using System.IO;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public interface ISessionSerializationService
    {
        void Serialize(ISession session, string filePath);
        ISession Deserialize(string filePath);
        void Serialize(ISession session, Stream stream);
        ISession Deserialize(Stream stream);
    }
}
