using System.IO;
using System.Runtime.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    /// <summary>
    /// Service for serializing <see cref="Patient"/> objects.
    /// </summary>
    public class PatientSerializationService : BinaryModelNodeSerializationServiceBase<Patient>, IPatientSerializationService
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appIdentification">Application identification.</param>
        /// <param name="appCompatibilityService">Service containing information about model node incompatibilities across application versions.</param>
        public PatientSerializationService(IAppIdentification appIdentification, IAppCompatibilityService appCompatibilityService)
            : base(appIdentification, appCompatibilityService) { }

        #region Serialization

        /// <summary>
        /// Serializes the patient to a file in zip compressed binary format.
        /// </summary>
        /// <param name="patient">Patient to be serialized.</param>
        /// <param name="filePath">Path to the destination file.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        public void Serialize(IPatient patient, string filePath)
        {
            Guard.ArgumentNotNull(patient, nameof(patient));
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            // The cast requires the concrete Patient type; other IPatient implementations throw
            // InvalidCastException.
            SerializeToFile((Patient)patient, filePath);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes the patient from a compressed binary file.
        /// </summary>
        /// <param name="patient">Patient to be deserialized into.</param>
        /// <param name="filePath">Path of the source file.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        public IPatient Deserialize(IPatient patient, string filePath)
        {
            // Unlike the path, the patient is not checked here, so a null patient reaches the base
            // deserializer.
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            // The data is loaded into the caller's patient object, which is modified in place and
            // returned.
            return DeserializeFromFile((Patient)patient, filePath);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serializes the patient to the given stream in zip compressed binary format.
        /// </summary>
        /// <param name="patient">Patient to be serialized.</param>
        /// <param name="stream">Stream to use.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        public void Serialize(IPatient patient, Stream stream)
        {
            Guard.ArgumentNotNull(patient, nameof(patient));
            Guard.ArgumentNotNull(stream, nameof(stream));

            // base is needed so the call reaches the binary base class instead of recursing into
            // this overload.
            base.Serialize((Patient)patient, stream);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes the patient from a given compressed binary stream.
        /// </summary>
        /// <param name="patient">Patient to be deserialized into.</param>
        /// <param name="stream">Stream to use.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        public IPatient Deserialize(IPatient patient, Stream stream)
        {
            Guard.ArgumentNotNull(stream, nameof(stream));

            // The patient is filled in place; on conflict it may already be partly changed when
            // the exception is thrown.
            return base.Deserialize((Patient)patient, stream);
        }

        #endregion        
    }
}
