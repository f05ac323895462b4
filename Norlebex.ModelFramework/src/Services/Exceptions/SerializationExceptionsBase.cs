/*
 * Provides the common base for deserialization exceptions: it stores an error code and one or two
 * SerializationHeader objects and exposes details of the comparable header as public properties.
 * Subclasses pick one of the two constructors and expose the encountered header through their own
 * properties.
 */
using Norlebex.ModelFramework.Helpers;
using System;
using System.Globalization;

namespace Norlebex.ModelFramework.Services.Exceptions
{
    [Serializable]
    public abstract class ModelFrameworkDeserializationException : Exception
    {
        #region Constructors

        /// <summary>
        /// Message and ErrorCode are both fixed to UnexpectedDataError, and the encountered header
        /// is left null.
        /// </summary>
        protected ModelFrameworkDeserializationException(SerializationHeader comparableHeaderData, Exception innerEx)
            : base("Deserialization failed. Error code: " + ModelFrameworkDeserializationError.UnexpectedDataError.ToString(), innerEx)
        {
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
            ComparableHeaderData = comparableHeaderData;
            ErrorCode = ModelFrameworkDeserializationError.UnexpectedDataError;
        }

        /// <summary>
        /// The message is the fixed prefix followed by the enum name of errorCode, formatted with
        /// the invariant culture.
        /// </summary>
        protected ModelFrameworkDeserializationException(SerializationHeader encounteredSerializationHeader, SerializationHeader comparableHeaderData, ModelFrameworkDeserializationError errorCode)
            : base(string.Format(CultureInfo.InvariantCulture, "Deserialization failed. Error code: {0}", errorCode.ToString()))
        {
            ModelFrameworkGuard.ArgumentNotNull(encounteredSerializationHeader, "encounteredSerializationHeader");
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
            EncounteredSerializationHeader = encounteredSerializationHeader;
            ComparableHeaderData = comparableHeaderData;
            ErrorCode = errorCode;
        }

        #endregion

        #region Interface

        public ModelFrameworkDeserializationError ErrorCode { get; private set; }

        /// <summary>
        /// Built from the comparable header's serializer major and minor numbers, so it always has
        /// exactly two parts.
        /// </summary>
        public Version ModelFrameworkVersion { get { return new Version(ComparableHeaderData.MajorSerializerVersion, ComparableHeaderData.MinorSerializerVersion); } }

        /// <summary>
        /// 0 and the text Unknown are the fallbacks when the comparable header lacks a code or a
        /// name.
        /// </summary>
        public byte FittingAppCode { get { return (ComparableHeaderData.FittingAppCode != null ? ComparableHeaderData.FittingAppCode.Value : (byte)0); } }

        public string FittingAppName { get { return (ComparableHeaderData.FittingAppName != null ? ComparableHeaderData.FittingAppName : "Unknown"); } }

        public Version FittingAppVersion { get { return ComparableHeaderData.AppVersion; } }

        #endregion

        #region Implementation

        /// <summary>
        /// Null when the inner-exception constructor was used; subclass properties reading it
        /// assume the other constructor.
        /// </summary>
        protected SerializationHeader EncounteredSerializationHeader { get; private set; }

        protected SerializationHeader ComparableHeaderData { get; private set; }

        #endregion
    }

    [Serializable]
    public class ModelFrameworkUnknownHiTypeException : ModelFrameworkDeserializationException
    {
        /// <summary>
        /// Follows the other subclasses, with error code UnknownHiType.
        /// </summary>
        public ModelFrameworkUnknownHiTypeException(SerializationHeader encounteredSerializationHeader, SerializationHeader comparableHeaderData)
            : base(encounteredSerializationHeader, comparableHeaderData, ModelFrameworkDeserializationError.UnknownHiType)
        {
            ModelFrameworkGuard.ArgumentNotNull(encounteredSerializationHeader, "encounteredSerializationHeader");
            ModelFrameworkGuard.ArgumentNotNull(comparableHeaderData, "comparableHeaderData");
        }
    }
}
