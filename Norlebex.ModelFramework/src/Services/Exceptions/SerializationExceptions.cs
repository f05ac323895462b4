/*
 * Defines the specific deserialization failures, each a subclass of
 * ModelFrameworkDeserializationException that fixes one ModelFrameworkDeserializationError code
 * and hands the encountered and comparable headers to the base constructor. Some add read-only
 * properties taken from the encountered header, while the inherited properties describe the
 * comparable header, so a handler can show both sides.
 */
using Norlebex.ModelFramework.Helpers;
using System;

namespace Norlebex.ModelFramework.Services.Exceptions
{
    [Serializable]
    public class ModelFrameworkContentViolatesContentHashException : ModelFrameworkDeserializationException
    {
        public ModelFrameworkContentViolatesContentHashException(SerializationHeader encounteredSerializationHeader, SerializationHeader comparableHeaderData)
            : base(encounteredSerializationHeader, comparableHeaderData, ModelFrameworkDeserializationError.ContentViolatesContentHash)
        {
            // The base constructor runs first and applies the same null checks, so a null header
            // throws there before these lines run.
            ModelFrameworkGuard.ArgumentNotNull(encounteredSerializationHeader, "encounteredSerializationHeader");
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
        }
    }

    [Serializable]
    public class ModelFrameworkFittingAppTooOldException : ModelFrameworkDeserializationException
    {
        public ModelFrameworkFittingAppTooOldException(SerializationHeader encounteredSerializationHeader, SerializationHeader comparableHeaderData)
            : base(encounteredSerializationHeader, comparableHeaderData, ModelFrameworkDeserializationError.FittingAppTooOld)
        {
            ModelFrameworkGuard.ArgumentNotNull(encounteredSerializationHeader, "encounteredSerializationHeader");
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
        }

        /// <summary>
        /// Taken from the encountered header, unlike the inherited FittingAppVersion, which reads
        /// the comparable header.
        /// </summary>
        public Version AppEarliestCompatibleVersion { get { return EncounteredSerializationHeader.AppEarliestCompatibleVersion; } }
    }

    [Serializable]
    public class ModelFrameworkNoModelFrameworkDataException : ModelFrameworkDeserializationException
    {
        public ModelFrameworkNoModelFrameworkDataException(SerializationHeader encounteredSerializationHeader, SerializationHeader comparableHeaderData)
            : base(encounteredSerializationHeader, comparableHeaderData, ModelFrameworkDeserializationError.NoModelFrameworkData)
        {
            ModelFrameworkGuard.ArgumentNotNull(encounteredSerializationHeader, "encounteredSerializationHeader");
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
        }
    }

    [Serializable]
    public class ModelFrameworkUnexpectedDataException : ModelFrameworkDeserializationException
    {
        /// <summary>
        /// Uses the base constructor with an inner exception: the error code becomes
        /// UnexpectedDataError and EncounteredSerializationHeader stays null, so only properties
        /// built on the comparable header are usable.
        /// </summary>
        public ModelFrameworkUnexpectedDataException(SerializationHeader comparableHeaderData, Exception innerEx)
            : base(comparableHeaderData, innerEx)
        {
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
        }
    }

    [Serializable]
    public class ModelFrameworkUnknownSchemaVersionException : ModelFrameworkDeserializationException
    {
        public ModelFrameworkUnknownSchemaVersionException(SerializationHeader encounteredSerializationHeader, SerializationHeader comparableHeaderData)
            : base(encounteredSerializationHeader, comparableHeaderData, ModelFrameworkDeserializationError.UnknownSchemaVersion)
        {
            ModelFrameworkGuard.ArgumentNotNull(encounteredSerializationHeader, "encounteredSerializationHeader");
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
        }

        /// <summary>
        /// Builds a two-part Version from the encountered header's serializer major and minor
        /// numbers, the counterpart of the inherited ModelFrameworkVersion.
        /// </summary>
        public Version SourceModelFrameworkVersion { get { return new Version(EncounteredSerializationHeader.MajorSerializerVersion, EncounteredSerializationHeader.MinorSerializerVersion); } }
    }

    [Serializable]
    public class ModelFrameworkWrongFittingAppException : ModelFrameworkDeserializationException
    {
        public ModelFrameworkWrongFittingAppException(SerializationHeader encounteredSerializationHeader, SerializationHeader comparableHeaderData)
            : base(encounteredSerializationHeader, comparableHeaderData, ModelFrameworkDeserializationError.WrongFittingApp)
        {
            ModelFrameworkGuard.ArgumentNotNull(encounteredSerializationHeader, "encounteredSerializationHeader");
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
        }

        /// <summary>
        /// Falls back to 0 when the encountered header has no app code.
        /// </summary>
        public byte SourceFittingAppCode { get { return (EncounteredSerializationHeader.FittingAppCode != null ? EncounteredSerializationHeader.FittingAppCode.Value : (byte)0); } }

        /// <summary>
        /// Falls back to the text Unknown when the encountered header has no name.
        /// </summary>
        public string SourceFittingAppName { get { return (EncounteredSerializationHeader.FittingAppName != null ? EncounteredSerializationHeader.FittingAppName : "Unknown"); } }
    }
}
