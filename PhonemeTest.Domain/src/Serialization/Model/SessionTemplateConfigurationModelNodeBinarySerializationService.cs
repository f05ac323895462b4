/*
 * Binds the generic binary serializer to SessionTemplateConfigurationSet and exposes it through
 * the interface the rest of the domain uses. Writes cast the interface back to the concrete class.
 * Reads always start from a new empty set that the base fills in place, and the default
 * configuration comes from an embedded resource rather than a file.
 */
using System.IO;
using Norlebex.Core;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    /// <summary>
    /// Provides a service to serialize ISessionTemplateConfigurationSet to and from a binary format.
    /// </summary>
    public class SessionTemplateConfigurationModelNodeBinarySerializationService : BinaryModelNodeSerializationServiceBase<SessionTemplateConfigurationSet>,
                                                                           ISessionTemplateConfigurationSerializationService
    {
        /// <summary>
        /// Creates a new instance of SessionTemplateConfigurationModelNodeBinarySerializationService.
        /// </summary>
        public SessionTemplateConfigurationModelNodeBinarySerializationService(IAppIdentification appIdentification, IAppCompatibilityService appCompatibilityService)
            : base(appIdentification, appCompatibilityService)
        {
        }


        public void Serialize(ISessionTemplateConfigurationSet configuration, string filePath)
        {
            Guard.ArgumentNotNull(configuration, nameof(configuration));
            Guard.ArgumentNotNull(filePath, nameof(filePath));
            // The cast throws InvalidCastException when a different
            // ISessionTemplateConfigurationSet implementation is passed.
            SerializeToFile((SessionTemplateConfigurationSet)configuration, filePath);
        }

        /// <inheritdoc/>
        public ISessionTemplateConfigurationSet Deserialize(string filePath)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));
            // A new root is created per call, so repeated reads never share state.
            return DeserializeFromFile(new SessionTemplateConfigurationSet(), filePath);
        }

        /// <inheritdoc/>
        public ISessionTemplateConfigurationSet DeserializeDefaultConfiguration()
        { 
            // Looks up the embedded resource DefaultConfiguration.config in the namespace of
            // SessionTemplateConfigurationSet, so moving that class or the resource changes the
            // lookup.
            return Deserialize(new SessionTemplateConfigurationSet(), typeof(SessionTemplateConfigurationSet), "DefaultConfiguration.config");
        }

        /// <inheritdoc/>
        public void Serialize(ISessionTemplateConfigurationSet configuration, Stream stream)
        {
            Guard.ArgumentNotNull(configuration, nameof(configuration));
            Guard.ArgumentNotNull(stream, nameof(stream));
            base.Serialize((SessionTemplateConfigurationSet)configuration, stream);
        }

        /// <inheritdoc/>
        public ISessionTemplateConfigurationSet Deserialize(Stream stream)
        {
            Guard.ArgumentNotNull(stream, nameof(stream));
            // Resolves to the base class's public Deserialize(T, Stream), which also rejects reads
            // that report conflicts.
            return Deserialize(new SessionTemplateConfigurationSet(), stream);
        }
    }
}
