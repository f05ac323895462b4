using System;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.Infrastructure;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Header for Serialization
    /// </summary>
    [Serializable]
    public class SerializationHeader
    {
        /// <summary>
        /// Constructor for the serialization header that is obsolete
        /// </summary>
        /// <param name="serializerVersion">Serializer version.
        /// Contains both the major and the minor version.</param>
        /// <param name="fittingAppCode">Fitting application code</param>
        /// <param name="fittingAppName">Fitting application name.
        /// 24 characters max.</param>
        /// <param name="appVersion">Fitting application version.
        ///                         Use Null to put all zeroes</param>
        /// <param name="appEarliestCompatibleVersion">Fitting application version.
        ///  Earliest compatible version.
        /// Use Null to put all zeroes</param>
        /// <param name="contentHash">Content SHA1 hash. Length must be
        ///     SERIALIZATION_HASH_LENGTH (20 bytes)</param>
        /// <param name="passwordHash">Password SHA1 hash. Length must be
        ///     SERIALIZATION_HASH_LENGTH (20 bytes)</param>
        /// <param name="compression">Type of compression</param>
        public SerializationHeader(byte serializerVersion,
            byte fittingAppCode, string fittingAppName,
            string appVersion, string appEarliestCompatibleVersion,
            byte[] contentHash, byte[] passwordHash,byte compression)
            :this(serializerVersion,fittingAppCode,fittingAppName,
                 appVersion == null ? null : new Version(appVersion), 
                 appEarliestCompatibleVersion==null?null: new Version(appEarliestCompatibleVersion), 
                 contentHash, passwordHash, null)
        {
            // setting nullable field
            // If the compression value is undeclared, we ignore it. In order to not cause any exceptions,
            // which cannot be handled by this obsolete constructor.
            if (ModelFrameworkEnumConversion<CompressionType>.ValueIsDeclared((CompressionType)compression))
            {
                // Only declared values are stored; an undeclared byte leaves Compression null
                // instead of throwing.
                Compression = (CompressionType?)compression;
            }
        }

        /// <summary>
        /// Constructor for the serialization header
        /// </summary>
        /// <param name="serializerVersion">Serializer version.
        /// Contains both the major and the minor version.</param>
        /// <param name="fittingAppCode">Fitting application code</param>
        /// <param name="fittingAppName">Fitting application name.
        /// 24 characters max.</param>
        /// <param name="appVersion">Fitting application version.
        ///                         Use Null to put all zeroes</param>
        /// <param name="appEarliestCompatibleVersion">Fitting application version.
        ///  Earliest compatible version.
        /// Use Null to put all zeroes</param>
        /// <param name="contentHash">Content SHA1 hash. Length must be
        ///     SERIALIZATION_HASH_LENGTH (20 bytes)</param>
        /// <param name="passwordHash">Password SHA1 hash. Length must be
        ///     SERIALIZATION_HASH_LENGTH (20 bytes)</param>
        /// <param name="compression">Type of compression</param>
        public SerializationHeader(byte serializerVersion,
            byte? fittingAppCode, string fittingAppName,
            Version appVersion, Version appEarliestCompatibleVersion,
            byte[] contentHash, byte[] passwordHash,CompressionType? compression)
        {
            // The byte holds two nibbles; for example 0x23 gives major 2 and minor 3.
            byte major, minor;
            SplitSerializerVersion(serializerVersion,out major, out minor);
            // The packed byte and its two halves are stored together so callers need not split it
            // again.
            SerializerVersion = serializerVersion;
            MajorSerializerVersion = major;
            MinorSerializerVersion = minor;
            FittingAppCode = fittingAppCode;
            FittingAppName = fittingAppName;
            // A null version is kept as null here; per the parameter notes it is later written as
            // all zeroes.
            AppVersion = appVersion;
            AppEarliestCompatibleVersion = appEarliestCompatibleVersion;
            // The hash arrays are stored as given; their length is neither checked nor copied
            // here.
            ContentHash = contentHash;
            PasswordHash = passwordHash;
            Compression = compression;
        }

        /// <summary>
        /// Split a 1-byte serializer version into two 4-bit components.
        /// </summary>
        /// <param name="serializerVersion">Serializer version encoded as two 4-bit components
        /// within one byte</param>
        /// <param name="majorSerializerVersion">Major serializer version</param>
        /// <param name="minorSerializerVersion">Minor serializer version</param>
        public static void SplitSerializerVersion(byte serializerVersion,
            out byte majorSerializerVersion, out byte minorSerializerVersion)
        {
            // The high four bits form the major version, so it is always between 0 and 15.
            majorSerializerVersion = (byte) (serializerVersion >> 4);
            // The low four bits form the minor version, also between 0 and 15.
            minorSerializerVersion = (byte) (serializerVersion & 0x0F);
        }

        #region ModelFrameworkVersion
        /// <summary>
        /// For example, 0x12 becomes version 1.2; build and revision stay undefined.
        /// </summary>
        public static Version ToSerializerVersion(byte serializerVersion)
        {
            byte major, minor;
            SplitSerializerVersion(serializerVersion, out major, out minor);
            return new Version(major, minor);
        }

        /// <summary>
        /// This inverts the split only when Major and Minor are each between 0 and 15.
        /// </summary>
        public static byte ToSerializerVersion(Version serializerVersion)
        {
            // .Major and .Minor must be a byte, otherwise we have overflow,
            // because serializerVersion captures two 4-bit numbers
            byte result = (byte) ((serializerVersion.Major << 4) | serializerVersion.Minor);
            // For example, version 1.2 packs to 0x12. A Minor above 15 bleeds into the major bits,
            // and the cast to byte drops any bits of Major above the fourth.
            return result;
        }
        #endregion

        /// <summary>
        /// Extracts serialization format version major number
        /// </summary>
        public byte MajorSerializerVersion { get; private set; }

        /// <summary>
        /// Extracts serialization format version minor number
        /// </summary>
        public byte MinorSerializerVersion { get; private set; }

        /// <summary>
        /// Serializer version. Major and minor version encoded
        /// as two 4-bit components within one byte
        /// </summary>
        public byte SerializerVersion { get; private set; }

        /// <summary>
        /// Fitting application code
        /// </summary>
        public byte? FittingAppCode { get; private set; }

        /// <summary>
        /// Fitting application name. 24 characters max.
        /// Shorter names will be padded with nulls, longer ones
        /// will be truncated.
        /// </summary>
        public string FittingAppName { get; private set; }

        /// <summary>
        /// Fitting application version. Application version is a general term and in
        /// fitting scenario has next meaning: fitting app version designates a version
        /// of HIT app running HD or compression algorithms that is backwardly compatible
        /// until appEarliestCompatibleVersion.
        /// This is sent to a host together with serialized dynVals.
        /// </summary>
        public Version AppVersion { get; private set; }

        /// <summary>
        /// Fitting application version, earliest compatible version.
        /// appEarliestCompatibleVersion designates an earliest fit app version
        /// that a host can desterilize.
        /// </summary>
        public Version AppEarliestCompatibleVersion { get; private set; }

        /// <summary>
        /// Content SHA1 hash. Length must be
        /// SERIALIZATION_HASH_LENGTH (20 bytes)
        /// </summary>
        public byte[] ContentHash { get; private set; }

        /// <summary>
        /// Password SHA1 hash.Length of this array is 5 bytes if format does not support
        /// password protection, 0 bytes otherwide
        /// </summary>
        public byte[] PasswordHash { get; private set; }

        /// <summary>
        /// Type of compression
        /// </summary>
        public CompressionType? Compression { get; private set; }
    }
}
