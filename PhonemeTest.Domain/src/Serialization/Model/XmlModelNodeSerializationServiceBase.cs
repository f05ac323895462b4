using System;
using System.IO;
using System.Runtime.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    /// <summary>
    /// Base service for serializing model nodes in xml format.
    /// </summary>
    public class XmlModelNodeSerializationServiceBase<T> where T : class, IModelNode, new()
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appIdentification">Application identification.</param>
        /// <param name="appCompatibilityService">Service containing information about model node incompatibilities across application versions.</param>
        public XmlModelNodeSerializationServiceBase(IAppIdentification appIdentification, IAppCompatibilityService appCompatibilityService)
        {
            // Both dependencies are checked here because the serializer and every later serialize
            // call rely on them; a null fails at construction instead of on first use.
            Guard.ArgumentNotNull(appIdentification, nameof(appIdentification));
            Guard.ArgumentNotNull(appCompatibilityService, nameof(appCompatibilityService));

            _xmlSerializationService = new TextSerializer(appIdentification);
            _appCompatibilityService = appCompatibilityService;
        }

        #region Serialization

        private XmlSerializationParams CreateXmlSerializationParams(T objectModel)
        {
            // The minimum required application version is computed per call from the model being
            // written, so the header reflects that object's content rather than a fixed value.
            return new XmlSerializationParams(Selector, _appCompatibilityService.GetMinimumRequiredApplicationVersion(objectModel));
        }

        /// <summary>
        /// Serializes the model to a string in xml format.
        /// </summary>
        /// <param name="objectModel">Model to be serialized.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        protected internal string SerializeToString(T objectModel)
        {
            return _xmlSerializationService.Serialize(objectModel, CreateXmlSerializationParams(objectModel));
        }

        /// <summary>
        /// Serializes the model to a file in xml format.
        /// </summary>
        /// <param name="objectModel">Model to be serialized.</param>
        /// <param name="filePath">Path to the destination file.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        protected void SerializeToFile(T objectModel, string filePath)
        {
            // FileMode.Create truncates an existing file, so a failed serialization can leave a
            // partial or empty file behind; FileShare.Read lets other readers open it meanwhile.
            var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            // The stream is disposed even when serialization throws, so the destination file is
            // never left locked.
            using (fileStream)
            {
                Serialize(objectModel, fileStream);
            }
        }

        /// <summary>
        /// Serializes the model to the given stream.
        /// </summary>
        /// <param name="objectModel">Model to be serialized.</param>
        /// <param name="stream">Stream to use.</param>
        /// <exception cref="SerializationException">The object could not be serialized.</exception>
        protected void Serialize(T objectModel, Stream stream)
        {
            _xmlSerializationService.Serialize(objectModel, stream, CreateXmlSerializationParams(objectModel));
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes the model from a given source string.
        /// </summary>
        /// <param name="objectModel">Model to be deserialized into.</param>
        /// <param name="serializedDetectionTest">Serialized detection test.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        protected internal T DeserializeFromString(T objectModel, string serializedDetectionTest)
        {
            SerializationHeader header;
            // The header is read but not used here; only the conflict list decides whether the
            // result is accepted.
            var conflicts = _xmlSerializationService.Deserialize(objectModel, serializedDetectionTest, ModelNode.DefaultSelector.InterpretCustomSelector, true, out header);
            // Any conflict at all rejects the whole load, even though the target object may
            // already be partly filled.
            if (conflicts.Count > 0)
            {
                throw new SerializationException("Conflicts have been found.");
            }
            return objectModel;
        }

        /// <summary>
        /// Deserializes the model from a given file.
        /// </summary>
        /// <param name="objectModel">Model to be deserialized into.</param>
        /// <param name="filePath">Path of the source file.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        protected T DeserializeFromFile(T objectModel, string filePath)
        {
            // FileMode.Open throws if the file does not exist, before any deserialization starts.
            var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using (fileStream)
            {
                return Deserialize(objectModel, fileStream);
            }
        }

        /// <summary>
        /// Deserializes the model from a resource file in a given assembly.
        /// </summary>
        /// <param name="objectModel">Model to be deserialized into.</param>
        /// <param name="type">Type marking the assembly.</param>
        /// <param name="resourceName">Name of the resource in the assembly, marked by <paramref name="type"/>.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        protected internal T DeserializeFromResource(T objectModel, Type type, string resourceName)
        {
            // The resource name is resolved relative to the namespace of the given type, so moving
            // that type to another namespace changes the lookup.
            var resourceStream = type.Assembly.GetManifestResourceStream(type, resourceName);
            // A missing resource yields a null stream; disposing null in a using block is allowed,
            // so the failure surfaces inside the deserialization call.
            using (resourceStream)
            {
                return Deserialize(objectModel, resourceStream);
            }
        }

        /// <summary>
        /// Deserializes the model from the given stream.
        /// </summary>
        /// <param name="objectModel">Model to be deserialized into.</param>
        /// <param name="stream">Stream to use.</param>
        /// <exception cref="SerializationException">The object could not be deserialized.</exception>
        public T Deserialize(T objectModel, Stream stream)
        {
            SerializationHeader header;
            // The target object is filled in place and the same instance is returned, so a caller
            // passing an existing object gets it back modified.
            var conflicts = _xmlSerializationService.Deserialize(objectModel, stream, ModelNode.DefaultSelector.InterpretCustomSelector, true, out header);
            if (conflicts.Count > 0)
            {
                // On conflict the caller gets this exception, never a partially loaded model.
                throw new SerializationException("Conflicts have been found.");
            }
            return objectModel;
        }

        #endregion

        private readonly IXmlSerializationService _xmlSerializationService;
        /// <summary>
        /// One static selector is shared by every instance and every model type.
        /// </summary>
        private static readonly ICustomSelector Selector = ModelNode.DefaultSelector.Instance;
        private readonly IAppCompatibilityService _appCompatibilityService;
    }
}
