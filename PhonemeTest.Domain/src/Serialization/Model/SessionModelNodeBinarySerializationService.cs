using System.IO;
using System.Runtime.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    /// <summary>
    /// Service for serializing <see cref="Session.Session"/> objects.
    /// </summary>
    public class SessionModelNodeBinarySerializationService : BinaryModelNodeSerializationServiceBase<Session.Session>, ISessionSerializationService
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appIdentification">Application identification.</param>
        /// <param name="appCompatibilityService">Service containing information about model node incompatibilities across application versions.</param>
        public SessionModelNodeBinarySerializationService(IAppIdentification appIdentification, IAppCompatibilityService appCompatibilityService)
            : base(appIdentification, appCompatibilityService) { }

        #region Serialization

        /// <summary>
        /// Serializes the session to a file in zip compressed binary format.
        /// </summary>
        /// <param name="session">Session to be serialized.</param>
        /// <param name="filePath">Path to the destination file.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        public void Serialize(ISession session, string filePath)
        {
            Guard.ArgumentNotNull(session, nameof(session));
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            // The cast requires the concrete Session type; other ISession implementations throw
            // InvalidCastException.
            SerializeToFile((Session.Session)session, filePath);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes the session from a compressed binary file.
        /// </summary>
        /// <param name="filePath">Path of the source file.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        public ISession Deserialize(string filePath)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            // A fresh Session is the target, so the returned object never shares state with
            // previously loaded sessions.
            return DeserializeFromFile(new Session.Session(), filePath);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serializes the session to the given stream in zip compressed binary format.
        /// </summary>
        /// <param name="session">Session to be serialized.</param>
        /// <param name="stream">Stream to use.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        public void Serialize(ISession session, Stream stream)
        {
            Guard.ArgumentNotNull(session, nameof(session));
            Guard.ArgumentNotNull(stream, nameof(stream));

            // base is needed so the call reaches the binary base class instead of recursing into
            // this overload.
            base.Serialize((Session.Session)session, stream);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes the session from a given compressed binary stream.
        /// </summary>
        /// <param name="stream">Stream to deserialize from.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        public ISession Deserialize(Stream stream)
        {
            Guard.ArgumentNotNull(stream, nameof(stream));

            // The stream is not disposed here; ownership stays with the caller.
            return Deserialize(new Session.Session(), stream);
        }

        #endregion        
    }
}
