/*
 * Generic base that turns a model node tree of type T into the framework's binary format and back,
 * through one BinarySerializer built in the constructor. Every write path asks the compatibility
 * service for the model's minimum application version and pairs it with the shared default
 * selector. Every read path decodes the stored selector with
 * DefaultSelector.InterpretCustomSelector and fills a caller-supplied root object in place. File
 * and resource overloads only open a stream and pass it to the stream overloads, and any conflict
 * reported while reading becomes a SerializationException.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public class BinaryModelNodeSerializationServiceBase<T> where T : class, IModelNode, new()
    {
        /// <summary>
        /// Shared by all instances and all T; it is the selector written into each serialized blob.
        /// </summary>
        private static readonly ICustomSelector Selector = DefaultSelector.Instance;
        private readonly IBinarySerializationService _binarySerializationService;
        private readonly IAppCompatibilityService _appCompatibilityService;

        public BinaryModelNodeSerializationServiceBase(IAppIdentification appIdentification, IAppCompatibilityService appCompatibilityService)
        {
            Guard.ArgumentNotNull(appIdentification, nameof(appIdentification));
            Guard.ArgumentNotNull(appCompatibilityService, nameof(appCompatibilityService));

            // The serializer gets its own compression provider and a sanity assertion that accepts
            // every property, so no extra per-property check runs.
            _binarySerializationService = new BinarySerializer(new CompressionProvider(), appIdentification, new DefaultSerializationDebugSanityAssertion());
            _appCompatibilityService = appCompatibilityService;
        }

        private BinarySerializationParams CreateBinarySerializationParams(T objectModel)
        {
            // Built fresh on each write because the minimum version is derived from the specific
            // model being written.
            return new BinarySerializationParams(Selector, _appCompatibilityService.GetMinimumRequiredApplicationVersion(objectModel));
        } 

        protected byte[] Serialize(T objectModel)
        {
            return _binarySerializationService.Serialize(objectModel, CreateBinarySerializationParams(objectModel));
        }

        protected void SerializeToFile(T objectModel, string filePath)
        {
            // FileMode.Create overwrites an existing file, and FileShare.Read lets other readers
            // open it while it is being written.
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                _binarySerializationService.Serialize(objectModel, stream, CreateBinarySerializationParams(objectModel));
            }
        }

        protected void Serialize(T objectModel, Stream stream)
        {
            _binarySerializationService.Serialize(objectModel, stream, CreateBinarySerializationParams(objectModel));
        }

        protected T DeserializeFromFile(T rootObject, string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Deserialize(rootObject, stream);
            }
        }

        protected T Deserialize(T rootObject, byte[] dataBlob)
        {
            SerializationHeader header;
            // The decoded header is not used further; only the conflict list decides success.
            var conflicts = _binarySerializationService.Deserialize(rootObject, dataBlob, DefaultSelector.InterpretCustomSelector, true, out header);
            if (conflicts.Count > 0)
            {
                // A single conflict is enough to reject the whole read.
                throw new SerializationException("Conflicts have been found.");
            }

            return rootObject;
        }

        protected T Deserialize(T rootObject, Type resourceType, string resourceName)
        {
            // The resource name is resolved relative to resourceType's namespace; a missing
            // resource gives a null stream, which then reaches the stream argument check.
            using (var stream = resourceType.Assembly.GetManifestResourceStream(resourceType, resourceName))
            {
                return Deserialize(rootObject, stream);
            }
        }

        public T Deserialize(T rootObject, Stream stream)
        {
            Guard.ArgumentNotNull(rootObject, nameof(rootObject));
            Guard.ArgumentNotNull(stream, nameof(stream));
            SerializationHeader header;
            IConflictList conflicts = _binarySerializationService.Deserialize(rootObject, stream, DefaultSelector.InterpretCustomSelector, true, out header);
            
            if (conflicts.Count > 0)
            {
                throw new SerializationException("Conflicts have been found.");
            }
            
            return rootObject;
        }
    }
}
