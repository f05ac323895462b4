using System.IO;
using System.Runtime.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    /// <summary>
    /// Service for serializing <see cref="SessionTemplateConfigurationSet"/> objects.
    /// </summary>
    public class SessionTemplateConfigurationModelNodeXmlSerializationService : XmlModelNodeSerializationServiceBase<SessionTemplateConfigurationSet>, ISessionTemplateConfigurationSerializationService
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appIdentification">Application identification.</param>
        /// <param name="appCompatibilityService">Service containing information about model node incompatibilities across application versions.</param>
        public SessionTemplateConfigurationModelNodeXmlSerializationService(IAppIdentification appIdentification, IAppCompatibilityService appCompatibilityService)
            : base(appIdentification, appCompatibilityService) { }

        #region Serialization

        /// <summary>
        /// Serializes the session template configuration set to a file.
        /// </summary>
        /// <param name="configuration">Session template configuration set to be serialized.</param>
        /// <param name="filePath">Path to the destination file.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        public void Serialize(ISessionTemplateConfigurationSet configuration, string filePath)
        {
            // The cast below throws InvalidCastException for any other
            // ISessionTemplateConfigurationSet implementation, so only the concrete model type is
            // accepted.
            Guard.ArgumentNotNull(configuration, nameof(configuration));
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            SerializeToFile((SessionTemplateConfigurationSet)configuration, filePath);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes <see cref="SessionTemplateConfigurationSet"/> from a file.
        /// </summary>
        /// <param name="filePath">Path of the source file.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        public ISessionTemplateConfigurationSet Deserialize(string filePath)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            // A new, empty set is created on every call, so loads never merge into existing
            // configuration.
            return DeserializeFromFile(new SessionTemplateConfigurationSet(), filePath);
        }

        /// <summary>
        /// Deserializes default <see cref="SessionTemplateConfigurationSet"/>.
        /// </summary>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        public ISessionTemplateConfigurationSet DeserializeDefaultConfiguration()
        {
            // The default templates come from an embedded resource located next to
            // SessionTemplateConfigurationSet; renaming or moving either breaks this lookup.
            return DeserializeFromResource(new SessionTemplateConfigurationSet(), typeof(SessionTemplateConfigurationSet),
                                           "DefaultConfiguration.xml");
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Serializes the session template configuration set to the given stream.
        /// </summary>
        /// <param name="configuration">Session template configuration set to be serialized.</param>
        /// <param name="stream">Stream to use.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        public void Serialize(ISessionTemplateConfigurationSet configuration, Stream stream)
        {
            Guard.ArgumentNotNull(configuration, nameof(configuration));
            Guard.ArgumentNotNull(stream, nameof(stream));

            // The base call is explicit because this class's own Serialize overloads would
            // otherwise be chosen.
            base.Serialize((SessionTemplateConfigurationSet)configuration, stream);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes <see cref="SessionTemplateConfigurationSet"/> from a given stream.
        /// </summary>
        /// <param name="stream">Stream to deserialize from.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        public ISessionTemplateConfigurationSet Deserialize(Stream stream)
        {
            Guard.ArgumentNotNull(stream, nameof(stream));

            // This resolves to the inherited Deserialize(T, Stream), since the first argument is
            // the concrete type.
            return Deserialize(new SessionTemplateConfigurationSet(), stream);
        }

        #endregion
    }
}
