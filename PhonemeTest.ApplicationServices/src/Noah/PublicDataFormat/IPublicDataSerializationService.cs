using System.IO;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
    /// <summary>
    /// Serializer for serializing public data format.
    /// </summary>
    public interface IPublicDataSerializationService
    {
        /// <summary>
        /// Serializes a session to a stream according to the specified schema.
        /// </summary>
        /// <param name="session">Session to be serialized.</param>
        /// <param name="stream">Stream where the result will be serialized.</param>
        /// <param name="isFinalSave">Specifies if the save state should be final or not.</param>
        void Serialize(ISession session, Stream stream, bool isFinalSave);
    }
}
